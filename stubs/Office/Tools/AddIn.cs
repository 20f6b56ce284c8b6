// Stands in for the VSTO add-in runtime (Microsoft.Office.Tools, Microsoft.Office.Tools.Outlook,
// Microsoft.VisualStudio.Tools.*): the OutlookAddIn lifecycle that a host starts and stops, form-region and
// task-pane collections (always empty) and the runtime's marker types.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.VisualStudio.Tools.Applications.Runtime;
using OutlookApplication = Microsoft.Office.Interop.Outlook.Application;

namespace Microsoft.VisualStudio.Tools.Applications.Runtime
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class StartupObjectAttribute : Attribute
    {
        public StartupObjectAttribute(int index)
        {
        }
    }

    public interface IEntryPoint
    {
    }

    public interface IHostItemProvider
    {
    }

    /// <summary>The cache of data members of a document; an Outlook add-in has none.</summary>
    public interface ICachedDataHost
    {
        bool IsCacheInitialized { get; }

        void FillCachedData(object hostItem);

        void StartCaching(object hostItem, string memberName);

        void StopCaching(object hostItem, string memberName);

        bool IsCached(object hostItem, string memberName);

        bool NeedsFill(object hostItem, string memberName);
    }
}

namespace Microsoft.VisualStudio.Tools.Office
{
    public interface IOfficeEntryPoint
    {
    }
}

namespace Microsoft.Office.Tools
{
    public sealed class CustomTaskPaneCollection : IDisposable
    {
        public CustomTaskPaneCollection(IHostItemProvider hostItemProvider, IServiceProvider hostContext, string primaryCookie, object container, string identifier)
        {
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        public void Dispose()
        {
        }
    }
}

namespace Microsoft.Office.Tools.Outlook
{
    public interface IFormRegion
    {
    }

    public class FormRegionReadOnlyCollection : ReadOnlyCollection<IFormRegion>
    {
        public FormRegionReadOnlyCollection() : base(new List<IFormRegion>())
        {
        }

        public FormRegionReadOnlyCollection(IList<IFormRegion> list) : base(list)
        {
        }
    }

    /// <summary>Base of an Outlook add-in's entry class; Start and Stop run it the way Outlook does.</summary>
    public abstract class OutlookAddIn
    {
        private OutlookApplication application;

        protected OutlookAddIn(string primaryCookie, string identifier)
        {
        }

        public event EventHandler Startup;

        public event EventHandler Shutdown;

        protected ICachedDataHost DataHost => null;

        protected IHostItemProvider ItemProvider => null;

        protected IServiceProvider HostContext => null;

        /// <summary>Host call: creates the add-in, then Initialize, InitializeDataBindings, FinishInitialization (whose OnStartup raises Startup); its ribbons then open with each inspector of the application.</summary>
        public static OutlookAddIn Start(Type addInType, OutlookApplication application)
        {
            OutlookAddIn addIn = (OutlookAddIn)Activator.CreateInstance(addInType, true);
            addIn.application = application;
            application.AddInAssemblies.Add(addInType.Assembly);
            addIn.Initialize();
            addIn.InitializeDataBindings();
            addIn.FinishInitialization();
            return addIn;
        }

        /// <summary>Host call: OnShutdown (which raises Shutdown); new inspectors no longer get its ribbons.</summary>
        public void Stop()
        {
            application.AddInAssemblies.Remove(GetType().Assembly);
            OnShutdown();
        }

        public IList<IFormRegion> GetFormRegions() => new List<IFormRegion>();

        /// <summary>The form regions of an explorer or inspector (none).</summary>
        public T GetFormRegions<T>(object window) where T : FormRegionReadOnlyCollection, new() => new T();

        protected virtual void Initialize()
        {
        }

        protected virtual void InitializeDataBindings()
        {
        }

        protected virtual void FinishInitialization()
        {
        }

        protected virtual void OnStartup() => Startup?.Invoke(this, EventArgs.Empty);

        protected virtual void OnShutdown() => Shutdown?.Invoke(this, EventArgs.Empty);

        /// <summary>The host's object of that type: the Outlook application.</summary>
        protected T GetHostItem<T>(Type type, string cookie) => (T)(object)application;

        protected void BeginInit()
        {
        }

        protected void EndInit()
        {
        }
    }
}
