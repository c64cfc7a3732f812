using System.Collections.Generic;
using Microsoft.Practices.Composite.Presentation.Events;
using Telbebex.Framework.Core.Models;
using Telbebex.Framework.Core.ViewModels;

namespace Telbebex.Framework.Core.Events
{
    public class ActivePageChangedEvent : CompositePresentationEvent<BasePageViewModel>
    {
    }

    public class HelpChangedEvent : CompositePresentationEvent<string>
    {
    }

    public class HelpDynamicUrlsChangedEvent : CompositePresentationEvent<List<DynamicUrlDTO>>
    {
    }

    public class ProgressPercentChangedEvent : CompositePresentationEvent<decimal>
    {
    }

    public class ProgressStatusChangedEvent : CompositePresentationEvent<string>
    {
    }

    public class CancelProgressEvent : CompositePresentationEvent<object>
    {
    }

    public class ApplicationInitializedEvent : CompositePresentationEvent<object>
    {
    }

    public class ClosingWindowEvent : CompositePresentationEvent<object>
    {
    }

    public class SplashScreenStatusChangedEvent : CompositePresentationEvent<string>
    {
    }
}
