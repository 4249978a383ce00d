using Lormenex.Mobile.MAUIVM.Core.BaseObjects;

namespace Lormenex.Mobile.Views.BaseViews
{
    /// <summary>
    /// Loads a view's BaseViewModel once per model instance and disposes the loaded one; shared by
    /// the base views.
    /// </summary>
    internal sealed class ViewModelDriver
    {
        private BaseViewModel _loadedModel;

        /// <summary>
        /// A placed page (non-null parent) loads its model, a removed one disposes it.
        /// </summary>
        public void ParentSet(Element view, BaseViewModel model)
        {
            if (view.Parent == null)
                Dispose();
            else
                Load(model);
        }

        public void Load(BaseViewModel model)
        {
            if (model == null || model == _loadedModel) return;
            _loadedModel = model;
            _loadedModel.OnPageLoading();
        }

        public void Dispose()
        {
            _loadedModel?.Dispose();
            _loadedModel = null;
        }
    }
}
