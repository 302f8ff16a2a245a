/*
 * Gives each controller a string key and sends its Open and Close to the shared ViewContainer
 * under that key, while Register, UnRegister and GetCtrl go through the shared
 * ControllerContainer. The static constructor reads both containers once from the ViewMgr
 * singleton, so every controller uses the same pair.
 */
namespace Sword
{
    /// <summary>
    /// 后缀命名为 Controller 例如 MainController 
    /// </summary>
    public abstract class Controller
    {
        /// <summary>
        /// Set this before Register, because registration stores the controller under the key it
        /// has at that moment.
        /// </summary>
        public string key = string.Empty;

        static ViewContainer view;
        static ControllerContainer ctrl;

		public virtual void Open(params object[] param)
		{
			view.Open(key,param);
		}
		public virtual void Close(params object[] param)
		{
			view.Close(key);
		}

		static Controller()
        {
            view = Singleton<ViewMgr>.Instance.view;
            ctrl = Singleton<ViewMgr>.Instance.ctrl;
        }

        public void Register()
        {
            ctrl.RegisterController(this);
        }

		public void UnRegister()
		{
			ctrl.UnRegisterController (key);
		}
        static protected Controller GetCtrl(string key)
        {
            return ctrl.GetController(key);
        }
    }
}
