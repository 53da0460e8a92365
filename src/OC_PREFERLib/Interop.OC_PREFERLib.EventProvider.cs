/*
 * Connects managed handlers to a COM component's event connection point, so that the component's
 * AxVersion, VelneTecError and VelneTecDiagnostic notifications reach .NET delegates. The provider is
 * built around the component's connection point container and finds the connection point lazily,
 * on the first add. Each add creates its own sink helper, advises it on the connection point and
 * stores it in a list with its cookie. Each remove finds the first sink holding an equal delegate,
 * unadvises it and drops it from the list. When the last sink goes, the connection point is
 * released and the fields are reset, so the next add starts over. All add and remove methods lock
 * on the provider instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace OC_PREFERLib
{
    # region _DOCPreferEvents_EventProvider class
    internal sealed partial class _DOCPreferEvents_EventProvider : _DOCPreferEvents_Event, IDisposable
    {
        /// <summary>
        /// Held from construction onward; Init uses it to look up the connection point again after
        /// each full release.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Sink helpers, one per subscribed handler of any event kind; null before the first add
        /// and after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null means not connected; the add methods test this to decide whether Init must run
        /// first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Runs only under the lock, and only when the connection point is null; it always replaces
        /// the list with an empty one.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmp;
            // Interface ID passed to FindConnectionPoint to select which outgoing event interface
            // to connect to.
            Guid tmpGuid = new Guid(0x4537bfec, 0xa8ce, 0x499e, 0xb1, 0xa6, 0x64, 0x69, 0x06, 0x37, 0xad, 0x3c);
            m_ConnectionPointContainer.FindConnectionPoint(ref tmpGuid, out tmp);
            m_ConnectionPoint = (IConnectionPoint)tmp;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        public void add_AxVersion(_DOCPreferEvents_AxVersionEventHandler h)
        {
            _DOCPreferEvents_SinkHelper tmpSinkHelper;
            int cookie;

            // The instance itself is the lock shared by all six methods, so Init, Advise and list
            // updates never interleave.
            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == m_ConnectionPoint) Init();

                tmpSinkHelper = new _DOCPreferEvents_SinkHelper();
                cookie = 0;
                // Advise hands the component a reference to the sink and returns a cookie that
                // Unadvise needs later to end this one subscription.
                m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                tmpSinkHelper.m_dwCookie = cookie;
                tmpSinkHelper.m_AxVersionDelegate = h;
                // Each add makes its own sink and list entry, so adding the same handler twice
                // gives two sinks and two callbacks per event.
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        public void remove_AxVersion(_DOCPreferEvents_AxVersionEventHandler h)
        {
            int index, count;
            _DOCPreferEvents_SinkHelper tmpSinkHelper;
            System.Threading.Monitor.Enter(this);
            {
                try
                {
                    // A null list means nothing is subscribed, so the remove does nothing; an
                    // unmatched handler also does nothing.
                    if (null != m_aEventSinkHelpers)
                    {
                        index = 0;
                        // Count is read before removal; the loop breaks right after RemoveAt, so
                        // the stale bound is never used to index.
                        count = m_aEventSinkHelpers.Count;

                        for (; index < count; index++)
                        {
                            tmpSinkHelper = (_DOCPreferEvents_SinkHelper)m_aEventSinkHelpers[index];
                            // Delegate Equals compares target and method; only the first matching
                            // sink is removed, so a handler added twice needs two removes.
                            if (tmpSinkHelper.m_AxVersionDelegate != null && tmpSinkHelper.m_AxVersionDelegate.Equals(h))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);

                                // Unadvise. 
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // A count of 1 means the list held only this sink, so no
                                // subscriptions remain. Example: with two sinks the first remove
                                // sees count 2 and keeps the connection, and the second sees count
                                // 1 and releases it.
                                if (1 == count)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same pattern as add_AxVersion, but it fills the error delegate slot of the new sink.
        /// </summary>
        public void add_VelneTecError(_DOCPreferEvents_VelneTecErrorEventHandler h)
        {
            _DOCPreferEvents_SinkHelper tmpSinkHelper;
            int cookie;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == m_ConnectionPoint) Init();

                tmpSinkHelper = new _DOCPreferEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                tmpSinkHelper.m_dwCookie = cookie;
                tmpSinkHelper.m_VelneTecErrorDelegate = h;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Mirrors remove_AxVersion, matching on the error delegate; sinks for other events are
        /// skipped because that slot is null in them.
        /// </summary>
        public void remove_VelneTecError(_DOCPreferEvents_VelneTecErrorEventHandler h)
        {
            int index, count;
            _DOCPreferEvents_SinkHelper tmpSinkHelper;
            System.Threading.Monitor.Enter(this);
            {
                try
                {
                    if (null != m_aEventSinkHelpers)
                    {
                        index = 0;
                        count = m_aEventSinkHelpers.Count;

                        for (; index < count; index++)
                        {
                            tmpSinkHelper = (_DOCPreferEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (tmpSinkHelper.m_VelneTecErrorDelegate != null && tmpSinkHelper.m_VelneTecErrorDelegate.Equals(h))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);

                                // Unadvise. 
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                // Last sink of any event kind removed: release the connection
                                // point so the next add runs Init again.
                                if (1 == count)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// Same pattern as add_AxVersion, but it fills the diagnostic delegate slot.
        /// </summary>
        public void add_VelneTecDiagnostic(_DOCPreferEvents_VelneTecDiagnosticEventHandler h)
        {
            _DOCPreferEvents_SinkHelper tmpSinkHelper;
            int cookie;

            System.Threading.Monitor.Enter(this);
            try
            {
                if (null == m_ConnectionPoint) Init();

                tmpSinkHelper = new _DOCPreferEvents_SinkHelper();
                cookie = 0;
                m_ConnectionPoint.Advise(tmpSinkHelper, out cookie);
                tmpSinkHelper.m_dwCookie = cookie;
                tmpSinkHelper.m_VelneTecDiagnosticDelegate = h;
                m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }

        /// <summary>
        /// Mirrors remove_AxVersion, matching on the diagnostic delegate.
        /// </summary>
        public void remove_VelneTecDiagnostic(_DOCPreferEvents_VelneTecDiagnosticEventHandler h)
        {
            int index, count;
            _DOCPreferEvents_SinkHelper tmpSinkHelper;
            System.Threading.Monitor.Enter(this);
            {
                try
                {
                    if (null != m_aEventSinkHelpers)
                    {
                        index = 0;
                        count = m_aEventSinkHelpers.Count;

                        for (; index < count; index++)
                        {
                            tmpSinkHelper = (_DOCPreferEvents_SinkHelper)m_aEventSinkHelpers[index];
                            if (tmpSinkHelper.m_VelneTecDiagnosticDelegate != null && tmpSinkHelper.m_VelneTecDiagnosticDelegate.Equals(h))
                            {
                                m_aEventSinkHelpers.RemoveAt(index);

                                // Unadvise. 
                                m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);

                                if (1 == count)
                                {
                                    Marshal.ReleaseComObject(m_ConnectionPoint);
                                    m_ConnectionPoint = null;
                                    m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }

        /// <summary>
        /// The cast fails at once if the object does not support IConnectionPointContainer; no
        /// connection point is looked up until the first add.
        /// </summary>
        public _DOCPreferEvents_EventProvider(Object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }
        public void Dispose()
        {
            // Runs the class's Finalize cleanup directly, then suppresses the finalizer so the
            // garbage collector does not run it again.
            typeof(_DOCPreferEvents_EventProvider).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            GC.SuppressFinalize(this);
        }
    }
    # endregion
}
