using UnityEngine;

/// <summary>
/// Base user interface, Define the basic function of UI.
/// </summary>
public class BaseUI : MonoBehaviour
{
		protected BaseUICanvas _rootUI;
	
		public BaseUI ()
		{
		}

		public void init ()
		{
				//Initialize Canvas
				_rootUI = BaseUIFactory.AddCanvas ();
		}

		/// <summary>
		/// Passes the frame time on to the root canvas so it can update.
		/// </summary>
		protected void process (float dt)
		{
				_rootUI.process (dt);
		}

		public void setVisible (bool flag)
		{
				_rootUI.SetVisible (flag);
		}
	
		public void setEnable (bool flag)
		{
				_rootUI.setEnableFlag (flag);
		}
}
