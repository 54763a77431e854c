using System;
using System.Linq;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// A window below the ListenerFrameComponent. Its UI is bound on the first show; Init attaches
    /// its handlers on every show and OnViewHide detaches them.
    /// </summary>
    public abstract class BaseWindow : MonoBehaviour
    {
        private bool isBound;

        public abstract void Init();
        protected abstract void InitView();
        protected abstract void InitListener();

        public virtual void OnViewHide()
        {
        }

        /// <summary>
        /// Shows the window of that type, binds it on its first show and initialises it.
        /// </summary>
        public void ShowView(Type windowType)
        {
            var window = ListenerFrameComponent.Instance.GetComponentsInChildren<BaseWindow>(true).First(w => w.GetType() == windowType);
            window.gameObject.SetActive(true);
            if (!window.isBound)
            {
                window.InitView();
                window.InitListener();
                window.isBound = true;
            }
            window.Init();
        }

        public void HideThisView()
        {
            gameObject.SetActive(false);
            OnViewHide();
        }

        /// <summary>
        /// Binds the object of that name below this window, inactive ones too: the object itself
        /// when T is GameObject, else its component T.
        /// </summary>
        protected void BindUi<T>(ref T ui, string uiName)
        {
            var obj = GetComponentsInChildren<Transform>(true).First(t => t.name == uiName).gameObject;
            ui = obj is T self ? self : obj.GetComponent<T>();
        }

        protected void DisPlayObj(bool isShow, GameObject obj)
        {
            obj.SetActive(isShow);
        }

        protected void DisPlayObj(bool isShow, Component component)
        {
            component.gameObject.SetActive(isShow);
        }
    }
}
