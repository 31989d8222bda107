/*
 * Shows a sprite in a UI Image and can animate it by swapping sprites on a timer. Init must run
 * first, since it fetches the Image and CanvasGroup that every later call uses. SetAnimation loads
 * the frames and interval, and PlayAnimation then starts the Animate coroutine, which reads those
 * fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BaseUITexture : BaseUIElement
{
    Image _image;

    List<Sprite> _animationSpriteList;
    /// <summary>
    /// Interval times frame count, for example 0.1 seconds × 8 frames gives 0.8 seconds.
    /// </summary>
    float _animationTotalTime;
    float _animationInterval;
    float _animationStartDelay;
    int _animationCurrentFrame;
    int _animationRepeatCount;

    private CanvasGroup _canvasGrp;

    public void Init(Sprite pImage, int pZOrder = 0)
    {
        base.Init(pZOrder);
        _canvasRenderer = gameObject.GetComponent<CanvasRenderer>();
        _image = gameObject.GetComponent<Image>();
        _image.type = Image.Type.Simple;
        _image.fillCenter = true;
        _image.sprite = pImage;
        _image.SetNativeSize();

        _canvasGrp = gameObject.GetComponent<CanvasGroup>();
    }

    public void SetTexture(string pResPath, string pFileName)
    {
        Debug.Log("esf " + pResPath + pFileName);
        // The path is plain concatenation, so pResPath needs its own trailing separator: "UI/" +
        // "icon" gives "UI/icon".
        Sprite sprite = Resources.Load<Sprite>(pResPath + pFileName);
        _image.sprite = sprite;
        _image.SetNativeSize();
    }

    public void SetTexture(Sprite pSprite)
    {
        _image.sprite = pSprite;
        _image.SetNativeSize();
    }

    public void SetAnimation(string pResPath, string[] pFrameName, float pInterval)
    {
        _animationSpriteList = new List<Sprite>();
        for (int i = 0; i < pFrameName.Length; i++)
        {
            // Frames keep the order of pFrameName; a name Resources cannot find adds a null entry.
            Sprite sprite = Resources.Load<Sprite>(pResPath + pFrameName[i]);
            _animationSpriteList.Add(sprite);
        }

        _animationInterval = pInterval;
        _animationTotalTime = _animationInterval * _animationSpriteList.Count;
    }

    // repeat -1 == infinity
    public void PlayAnimation(int pRepeat = 1, float pDelay = 0)
    {
        // Resetting the frame makes a restart begin at the first sprite.
        _animationCurrentFrame = 0;
        _animationRepeatCount = pRepeat;
        _animationStartDelay = pDelay;
        // Started by name so that StopAnimation can stop it by the same name; a running one is
        // stopped first, so only one advances the frames.
        StopCoroutine("Animate");
        StartCoroutine("Animate");
    }

    public void StopAnimation()
    {
        StopCoroutine("Animate");
    }

    IEnumerator Animate()
    {
        // The delay runs once before the first frame, not between loops.
        yield return new WaitForSeconds(_animationStartDelay);

        // With pRepeat 2 the frames play twice as the count goes 2, 1, 0. -1 is never decremented,
        // so it loops until StopAnimation. 0 or other negatives show no frame.
        while (_animationRepeatCount > 0 || _animationRepeatCount == -1)
        {
            while (_animationCurrentFrame < _animationSpriteList.Count)
            {
                _image.sprite = _animationSpriteList[_animationCurrentFrame];
                _image.SetNativeSize();
                _animationCurrentFrame++;
                yield return new WaitForSeconds(_animationInterval);
            }

            // one loop completed
            if (_animationRepeatCount > 0 || _animationRepeatCount == -1)
            {
                if (_animationRepeatCount > 0)
                    _animationRepeatCount--;
                _animationCurrentFrame = 0;
            }

            yield return new WaitForEndOfFrame();
        }
    }

    public void SetBlockTouch(bool pBlock)
    {
        // Passing false both disables interaction and lets touches pass through the group.
        _canvasGrp.interactable = pBlock;
        _canvasGrp.blocksRaycasts = pBlock;
    }
}
