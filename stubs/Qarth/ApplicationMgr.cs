// Stand-in for Qarth's application and module managers: Awake boots the app; modules are components added by the mgr.
using UnityEngine;

namespace Qarth
{
    public abstract class AbstractApplicationMgr<T> : TMonoSingleton<T> where T : AbstractApplicationMgr<T>
    {
        protected virtual void Awake()
        {
            InitThirdLibConfig();
            InitAppEnvironment();
            StartGame();
        }

        protected abstract void InitThirdLibConfig();

        protected abstract void InitAppEnvironment();

        protected abstract void StartGame();
    }

    public class AbstractModule : MonoBehaviour
    {
        internal void ComAwake()
        {
            OnComAwake();
        }

        protected virtual void OnComAwake()
        {
        }
    }

    public class AbstractModuleMgr<T> : TMonoSingleton<T> where T : AbstractModuleMgr<T>
    {
        public C AddCom<C>() where C : AbstractModule
        {
            C com = gameObject.AddComponent<C>();
            com.ComAwake();
            return com;
        }
    }
}
