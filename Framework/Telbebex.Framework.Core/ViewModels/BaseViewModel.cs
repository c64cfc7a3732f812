using System;
using System.Collections.Generic;
using System.ComponentModel;
using Microsoft.Practices.Composite.Events;
using Telbebex.Framework.Core.Events;
using Telbebex.Framework.Core.Models;
using Unity;

namespace Telbebex.Framework.Core.ViewModels
{
    /// <summary>
    /// Base of the view models: property change notification and the help links of the view.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged, IDisposable
    {
        protected IUnityContainer container;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Publishes the help links of this view model (none in the base).
        /// </summary>
        public virtual void SetDynamicUrls()
        {
            this.container.Resolve<IEventAggregator>().GetEvent<HelpDynamicUrlsChangedEvent>().Publish(new List<DynamicUrlDTO>());
        }

        public virtual void Dispose()
        {
        }

        protected void OnPropertyChanged(string propertyName)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Base of the view models of a page, which know their view.
    /// </summary>
    public class BasePageViewModel : BaseViewModel
    {
        public object View { get; set; }
    }
}
