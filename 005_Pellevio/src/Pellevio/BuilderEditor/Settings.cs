using System;
using System.Web.UI;

namespace Pellevio.BuilderEditor
{
    #region Settings

    /// <summary>
    /// Base of the control's groups of sub-properties. Each group keeps its values in a view state
    /// of its own, which the owning control tracks, saves and loads with its own.
    /// </summary>
    public abstract class Settings : IStateManager
    {
        private StateBag viewState;
        private bool isTrackingViewState;

        protected StateBag ViewState
        {
            get
            {
                if (viewState == null)
                {
                    viewState = new StateBag(false);
                    if (isTrackingViewState)
                        ((IStateManager)viewState).TrackViewState();
                }
                return viewState;
            }
        }

        bool IStateManager.IsTrackingViewState
        {
            get { return isTrackingViewState; }
        }

        void IStateManager.LoadViewState(object state)
        {
            if (state != null)
                ((IStateManager)ViewState).LoadViewState(state);
        }

        object IStateManager.SaveViewState()
        {
            return (viewState == null) ? null : ((IStateManager)viewState).SaveViewState();
        }

        void IStateManager.TrackViewState()
        {
            isTrackingViewState = true;
            if (viewState != null)
                ((IStateManager)viewState).TrackViewState();
        }
    }
    #endregion
}
