/*
 * Runs one level of a shooting stage. Awake widens the player panels on wide screens, gathers the
 * tagged bullets and targets, and switches the game to the gaming state. Each frame, Update counts
 * down the level timer and then runs the tutorial, progress and game-over checks, in that order,
 * before the win and lose handlers. Those two handlers share _gameOverTimer, so results appear
 * only after _gameOverTimerLimit seconds. A win requires every target to be dead; a loss requires
 * that live targets remain, have stopped moving, and no bullet is alive.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageManager : MonoBehaviour
{
		public GameObject	_playerPanelCentre;
		public GameObject	_playerPanelL;
		public GameObject	_playerPanelR;
	
		private Camera			_mainCamera;
		private GameUI			_gameUI;
		
		private List<GameObject>	_bulletList;
		private List<GameObject>	_targetList;
	
		private GameObject			_ghostBullet;
		private GameObject			_bulletSpawnPt;
		private Transform			_bulletParent;

		private bool 				_gameOverWin;
		private bool				_gameOverLose;
	
		private float 				_gameOverTimer;
		private float 				_gameOverTimerLimit;
		private float 				_timer;
		private float 				_lastProgress;

		private bool				_tutorial;
		private bool				_firstBullet;

		private int					_objectScore;
	
		private static StageManager _instance = null;
	
		/// <summary>
		/// Returns the cached instance, or else searches the scene, or else instantiates the
		/// StageManager prefab from Resources; if that copy has no StageManager component, the
		/// error is logged and null is returned.
		/// </summary>
		public static StageManager Instance{
				get 
				{
						if (_instance == null) 
						{
								_instance = FindObjectOfType(typeof(StageManager)) as StageManager;
						}
			
						if( _instance == null  ){
								Debug.Log("Could not locate an StageManager object. StageManager will generated automaticly.");
								GameObject prefab = Resources.Load("Prefabs/StageManager") as GameObject;
								GameObject sm = Instantiate(prefab) as GameObject;
				
								if (sm.GetComponent<StageManager>() != null) 
								{
										_instance = sm.GetComponent<StageManager>();
								} 
								else 
								{
										Debug.Log("Error to get StageManager component.");
								}
						}
						return _instance;
				}
		}
	
		/// <summary>
		/// Running Init in Awake makes the lists, timer and UI reference ready before the first
		/// Update.
		/// </summary>
		protected void Awake()
		{
				Init();
		}
	
		public void Init (){
				_mainCamera = Camera.main;

				Debug.Log ("BaseUIFactory.WIDTH " + BaseUIFactory.WIDTH + " BaseUIFactory.REF_WIDTH " + BaseUIFactory.REF_WIDTH);
				// Scales the centre panel and pushes the side panels outward in proportion to the
				// extra width. For example, if WIDTH / REF_WIDTH evaluates to 2, then scale is 1.4
				// and deltaX is (1.4 - 0.7) * 2 = 1.4, so each side panel moves 1.4 units outward.
				if (BaseUIFactory.WIDTH > BaseUIFactory.REF_WIDTH)
				{
						float defaultScaleX = 0.7f;
						float scale = defaultScaleX * (BaseUIFactory.WIDTH / BaseUIFactory.REF_WIDTH);
						float deltaX = (scale - defaultScaleX) * 2; 
						_playerPanelCentre.transform.localScale = new Vector3(scale, _playerPanelCentre.transform.localScale.y, _playerPanelCentre.transform.localScale.z);
						_playerPanelL.transform.position = new Vector3(_playerPanelL.transform.position.x-deltaX, _playerPanelL.transform.position.y, _playerPanelL.transform.position.z);
						_playerPanelR.transform.position = new Vector3(_playerPanelR.transform.position.x+deltaX, _playerPanelR.transform.position.y, _playerPanelR.transform.position.z);
				}

				_gameUI = FindObjectOfType(typeof(GameUI)) as GameUI;

				_gameOverWin 	= false;
				_gameOverLose 	= false;
		
				_gameOverTimer = 0f;
				_gameOverTimerLimit = 2f;
		
				// The countdown starts from the per-level entry for the level Core reports; the
				// remaining time feeds the time score.
				_timer = ConstantRes.LEVEL_TIMER[Core.Instance.GetGameLevel()];
				_lastProgress = 0f;

				// Requires a GameUI in the scene, because it is dereferenced here and in every
				// later check.
				_tutorial = _gameUI.NeedTutorial();
				_firstBullet = true;

				_objectScore= 0;
		
				// Only bullets already in the scene are collected here; AddBullet appends bullets
				// spawned later, so the checks and scoring include them.
				_bulletList = new List<GameObject>(GameObject.FindGameObjectsWithTag(ConstantRes.TAG_BULLET));
				Debug.Log ("_bulletList size " + _bulletList.Count);
				_targetList = new List<GameObject>(GameObject.FindGameObjectsWithTag(ConstantRes.TAG_TARGET));
		
				GameObject ghost = Resources.Load("Prefabs/Bullet/GhostBullet") as GameObject;
				// The ghost bullet is created only when its prefab is found.
				if (ghost != null) 
				{
						_ghostBullet = Instantiate(ghost) as GameObject;
				}
		
				_bulletSpawnPt = GameObject.FindGameObjectWithTag("Respawn");
				// Requires at least one tagged bullet in the scene; spawned bullets are parented
				// under the same object as the first one.
				_bulletParent = _bulletList[0].transform.parent;

				Core.Instance.SetState(GameState.GAMING);
		}

		public void AddObjectScore(int pValue)
		{
				_objectScore += pValue;
		}

		public bool CanAddBullet()
		{
				return true;
		}

		/// <summary>
		/// Unknown types fall through to the default prefab. The bullet appears at the
		/// Respawn-tagged point, nudged to the right by 0 to 0.6 units.
		/// </summary>
		public void AddBullet(int pType = ConstantRes.BULLET_NORMAL)
		{
				GameObject bulletPrefab;
				switch (pType)
				{
				case ConstantRes.BULLET_NORMAL:
					bulletPrefab = Resources.Load("Prefabs/Bullet/Bullet1") as GameObject;
					break;
				case ConstantRes.BULLET_EXPLOSIVE:
					bulletPrefab = Resources.Load("Prefabs/Bullet/Bullet_Explosive") as GameObject;
					break;
				case ConstantRes.BULLET_HEAVY:
					bulletPrefab = Resources.Load("Prefabs/Bullet/Bullet_Heavy") as GameObject;
					break;
				case ConstantRes.BULLET_SHOTGUN:
					bulletPrefab = Resources.Load("Prefabs/Bullet/Bullet_Shotgun") as GameObject;
					break;
				case ConstantRes.BULLET_BLISTER:
					bulletPrefab = Resources.Load("Prefabs/Bullet/Bullet_Blister") as GameObject;
					break;
				default:
					bulletPrefab = Resources.Load("Prefabs/Bullet/Bullet_Normal") as GameObject;
					break;
				} 
				GameObject bullet = Instantiate(bulletPrefab, _bulletSpawnPt.transform.position , bulletPrefab.transform.rotation) as GameObject;
				Vector3 pos = bullet.transform.position;
				pos.x += Random.Range(0, 0.6f);
				bullet.transform.position = pos;

				bullet.transform.parent = _bulletParent;
				_bulletList.Add(bullet);
		}
	
		private void Pause()
		{
		}
	
		private void Resume()
		{
		}
	
		/// <summary>
		/// While paused, the function returns early, so the level timer and the result delay both
		/// freeze. The checks run before Win and Lose, so a game over found this frame starts its
		/// delay in the same frame.
		/// </summary>
		private void Update()
		{
				if (Core.Instance.GetState() == GameState.PAUSE) {
					return;
				}

				// The timer decrements only while it is positive, so it can end slightly below
				// zero; the score code clamps for this.
				if (Core.Instance.GetState() == GameState.GAMING && _timer > 0.0f) {
					_timer -= Time.deltaTime;
				}

				CheckTutorial();
				CheckProgress();
				CheckGameOver();
		
				Win();
				Lose();
		}

		/// <summary>
		/// The tutorial ends at most once, on the first bullet found dead, and then notifies the
		/// UI.
		/// </summary>
		private void CheckTutorial (){
				if (!_tutorial)
					return;

				foreach (GameObject go in _bulletList)
				{
						Bullet bullet = go.GetComponent<Bullet>();
						if (!bullet.IsAlive()) {
								if (_tutorial && _firstBullet)
								{
									_tutorial = false;
									_firstBullet = false;
									_gameUI.TutorialCallback(null);
								}
								break;
						}
				}
		}
	
		private void CheckProgress()
		{
				int totalTarget = _targetList.Count;
				int dieTarget = 0;
				foreach (GameObject go in _targetList)
				{
						Target target = go.GetComponent<Target>();
						if (!target.IsAlive()) {
								dieTarget ++;
						}
				}
		
				// For example, 3 dead out of 4 targets gives 75. The UI is updated only when the
				// value actually changes.
				float progress = ((float)dieTarget / (float)totalTarget) * 100;

				if (Mathf.Approximately(_lastProgress, progress))
					return;

				_gameUI.SetProgress(progress);
		
				_lastProgress = progress;
		}
	
		/// <summary>
		/// Runs only during gaming and only until a win or loss has been flagged.
		/// </summary>
		private void CheckGameOver(){

				if (Core.Instance.GetState() != GameState.GAMING)
					return;

				if (_gameOverWin || _gameOverLose)
					return;

				bool hasTarget = false;
				bool targetStop = true;

				// If any living target is still moving, the loop breaks and the function returns,
				// so nothing is decided while targets are in motion. hasTarget is set when a
				// living, stopped target remains.
				foreach (GameObject go in _targetList)
				{
						Target target = go.GetComponent<Target>();
						if (!target.IsAlive())
						{
								continue;
						}

						if (target.IsMoving()) {
								targetStop = false;
								break;
						} 

						if (target.IsAlive())
						{
								hasTarget = true;
						}
				}


				if (!targetStop)
						return;

		
				bool hasBullet = false;

				foreach (GameObject go in _bulletList)
				{
						Bullet bullet = go.GetComponent<Bullet>();
						if (!bullet.IsAlive())
						{
								continue;
						}
			
						hasBullet = true;
						break;
				}

		
				// Relies on _lastProgress, which CheckProgress set earlier in the same frame.
				// Unfired living bullets are put to sleep and show their score.
				if (_lastProgress >= 100 ) {
						Debug.Log("StageManager: Win");
						_gameOverWin = true;
			
						foreach (GameObject go in _bulletList)
						{
								Bullet bullet = go.GetComponent<Bullet>();
								if (bullet.IsAlive() && !bullet.IsShooting())
								{
									bullet.gameObject.rigidbody.Sleep();
									bullet.ShowScore();
								}
						}
			
						Core.Instance.SetState(GameState.GAMEOVER);
				}
				
				else if (!hasBullet && hasTarget && targetStop) {
						// A loss requires no live bullet and at least one stopped living target.
						SetLose();
				}
		}
	
		/// <summary>
		/// Public so that other code can force a loss. Setting GAMEOVER stops CheckGameOver from
		/// deciding again.
		/// </summary>
		public void SetLose()
		{
				Debug.Log("StageManager: Lose");
				_gameOverLose = true;
				Core.Instance.SetState(GameState.GAMEOVER);
		}
	
		private void Win()
		{
				if (!_gameOverWin)
						return;
		
				// The value -1 marks that the results have already been shown, so each handler
				// finishes only once.
				if(_gameOverTimer == -1.0f)
						return;
		
				_gameOverTimer += Time.deltaTime;
		
				if (_gameOverTimer >= _gameOverTimerLimit) {
			
						int score = 0;
			
						int unusedBullet = 0;
						foreach (GameObject go in _bulletList)
						{
								Bullet bullet = go.GetComponent<Bullet>();
								if (bullet.IsAlive() && !bullet.IsShooting())
								{
										unusedBullet++;
								}
						}

						// For example, 2 unfired bullets give 2000 and a remaining timer of 12.3
						// gives 1230. A timer below zero yields a time score of 0.
						int bulletScore = unusedBullet*1000;
						int targetScore = _objectScore;
						int timeScore = Mathf.Max(Mathf.RoundToInt(_timer * 100), 0);

						score += bulletScore;
						score += targetScore;
						score += timeScore;
			
						int star = 1;
			
						// Stars start at 1 and gain one for each of the two level thresholds that
						// the score, excluding time, exceeds, giving 1 to 3 stars.
						for (int i = 0; i < 2; i ++)
						{
								int starScore = ConstantRes.STAR_SCORE[Core.Instance.GetGameLevel(), i];
								Debug.Log("star score " + starScore);
								if (score-timeScore > starScore)
								{
										star ++;
								}
						}

						// The stored star count is saved only when it improves; a missing entry
						// counts as 1.
						if (star > DataManager.Load(ConstantRes.KEY_GAME_STAR + "_" + Core.Instance.GetGameLevel(), 1)) {
								Debug.Log("Save star key " + ConstantRes.KEY_GAME_STAR + "_" + Core.Instance.GetGameLevel() + " " + star);
								DataManager.Save (ConstantRes.KEY_GAME_STAR + "_" + Core.Instance.GetGameLevel(), star);
						}

						// The unlock key is raised to the next level only if it is at or below the
						// current level, so replaying an earlier level never lowers it.
						if (DataManager.Load (ConstantRes.KEY_GAME_UNLOCK, 0) <= Core.Instance.GetGameLevel() ) {
								Debug.Log("Save unlock level key " + ConstantRes.KEY_GAME_UNLOCK + " " + (Core.Instance.GetGameLevel() + 1) );
								DataManager.Save (ConstantRes.KEY_GAME_UNLOCK, Core.Instance.GetGameLevel() + 1);
						}

						_gameOverTimer = -1.0f;
						_gameUI.ShowWin(star, score, targetScore, timeScore, bulletScore);

			
						Core.Instance.SetState(GameState.RESULT);

						
						// Sums the stars of levels 0 to unlock - 1, counting each missing entry as
						// 1. The sum is stored and reported to the leaderboard only when it beats
						// the saved total.
						int curStar = DataManager.Load (ConstantRes.KEY_GAME_TOTALSTAR, 0);
						int totalStar = 0;
						int personalTopLevel = DataManager.Load(ConstantRes.KEY_GAME_UNLOCK, 0);
						for (int i = 0; i < personalTopLevel; i++)
						{
							int levelStar = DataManager.Load(ConstantRes.KEY_GAME_STAR + "_" + i, 1);
							totalStar += levelStar;
						}

						Debug.Log ("Total star: " + totalStar);

						if (totalStar > curStar) {
								Debug.Log ("Total star new record! Send to game center.");
								DataManager.Save (ConstantRes.KEY_GAME_TOTALSTAR, totalStar);
							GameCenterManager.Instance.ReportScore(totalStar, ConstantRes.LEADERBOARD_ID);
						}
				}
		}
	
		/// <summary>
		/// Uses the same delay and the same once-only sentinel as Win, but scores differently.
		/// Every target counts 100, and time scores 1000 minus the truncated timer × 100, so 4.0
		/// seconds left gives 600, clamped at 0.
		/// </summary>
		private void Lose()
		{
				if (!_gameOverLose)
						return;
		
				if(_gameOverTimer == -1.0f)
						return;
		
				_gameOverTimer += Time.deltaTime;
		
				if (_gameOverTimer >= _gameOverTimerLimit) {
			
						int score = 0;
			
						int unusedBullet = 0;
						foreach (GameObject go in _bulletList)
						{
								Bullet bullet = go.GetComponent<Bullet>();
								if (bullet.IsAlive() && !bullet.IsShooting())
								{
										unusedBullet++;
								}
						}
			
						int bulletScore = unusedBullet*1000;
						int targetScore = _targetList.Count * 100;
						int timeScore = Mathf.Max(1000-(int)(_timer * 100), 0);

						score += bulletScore;
						score += targetScore;
						score += timeScore; 

						_gameOverTimer = -1.0f;
						_gameUI.ShowLose(score, targetScore, timeScore, bulletScore);
			
						Core.Instance.SetState(GameState.RESULT);
				}
		}
}
