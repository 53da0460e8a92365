/*
 * Bridges a COM document image viewer's outgoing event interface to .NET delegates through the
 * standard connection point mechanism. The constructor keeps the viewer as a connection point
 * container; the first handler added for any event looks up the event connection point lazily.
 * Every add creates its own _DOCImageEvents_SinkHelper, advises it on that connection point and
 * records its cookie and delegate in a shared list. Every remove finds the first matching helper
 * for that event, unadvises it, and releases the connection point once the last helper is gone.
 * All adds and removes lock on the provider, so the list and the connection point change together.
 */
namespace QualeLia
{
    using System.Collections;
    using System.Runtime.InteropServices.ComTypes;
    using System;

    // Event support class for _DOCImageEvents
    internal sealed partial class _DOCImageEvents_EventProvider : _DOCImageEvents_Event, System.IDisposable
    {
        /// <summary>
        /// The viewer object given to the constructor; it is never released or reset, so Init can
        /// look up the connection point again after a full release.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per successful add, for all events mixed together; it is null
        /// before the first add and again after the last helper is removed.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means no live connection; every add checks it to decide whether Init must run
        /// first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Looks up the event connection point on the container and starts a fresh helper list; it
        /// runs only when m_ConnectionPoint is null, while the caller holds the lock.
        /// </summary>
        private void Init()
        {
            IConnectionPoint tmpConnectionPoint = null;
            // The bytes form the interface identifier of the event interface whose connection
            // point is requested; they are not read anywhere else.
            System.Guid tmpGUID = new System.Guid(new byte[] { 151, 74, 236, 144, 69, 113, 215, 73, 129, 61, 105, 175, 29, 138, 99, 40 });
            // A failing HRESULT surfaces as an exception here, before the field is set, so
            // m_ConnectionPoint stays null and the next add retries Init.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpGUID, out tmpConnectionPoint);
            m_ConnectionPoint = (IConnectionPoint)tmpConnectionPoint;
            // A new list replaces any old one, which is safe only because Init runs when the
            // previous list has already been dropped to null.
            this.m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Subscribes a CreateCallout handler; every call advises a separate sink, so adding the
        /// same handler twice yields two helpers with two cookies that must be removed one at a
        /// time.
        /// </summary>
        public void add_CreateCallout(_DOCImageEvents_CreateCalloutEventHandler handler)
        {
            _DOCImageEvents_SinkHelper tmpSinkHelper;
            int tmpCookie;
            // The lock covers the lazy Init, the Advise and the list insert, so two threads adding
            // at once cannot both create a connection point or both write the list.
            lock (this)
            {
                // After remove has released everything, this brings the connection back up, so
                // adding after a full removal works like a first add.
                if (this.m_ConnectionPoint == null)
                    this.Init();

                tmpSinkHelper = new _DOCImageEvents_SinkHelper();
                tmpCookie = 0;
                // The connection point returns the cookie that identifies this advise; if Advise
                // throws, the helper is never added to the list and nothing needs undoing.
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                // The stored cookie is the only key remove can pass to Unadvise for this helper.
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_CreateCalloutDelegate = handler;
                // The helper goes into the list only after Advise succeeded, so every listed
                // helper holds a valid cookie.
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Unsubscribes a CreateCallout handler by matching the stored delegate; removing a handler
        /// that was never added, or calling this when the list is null, changes nothing.
        /// </summary>
        public void remove_CreateCallout(_DOCImageEvents_CreateCalloutEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    // The count is taken before removal; it drives both the loop bound and the
                    // last-helper check below.
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                    {
                        _DOCImageEvents_SinkHelper tmpSink = (_DOCImageEvents_SinkHelper)this.m_aEventSinkHelpers[tmpIndex];
                        // Helpers for other events hold null in this field and are skipped;
                        // delegate Equals matches on the same target and method, so an equal
                        // delegate built later still matches.
                        if (tmpSink.m_CreateCalloutDelegate != null &&
                            (tmpSink.m_CreateCalloutDelegate.Equals(handler)))
                        {
                            // The list entry is dropped before the connection is told, and both
                            // happen under the lock, so no add can see a half-removed helper.
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                            // Example: with one helper left the count is 1, so after unadvising it
                            // the connection point is released and both fields become null; with 3
                            // helpers the count is 3 and the connection stays up for the other
                            // two.
                            if (tmpCount <= 1)
                            {
                                // Releases this provider's reference to the connection point;
                                // nulling the field right after keeps later code from touching the
                                // released object.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            // Stops after the first match because RemoveAt shifted the later
                            // entries and tmpCount is now stale; a handler added twice needs a
                            // second remove.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes a DestroyCallout handler, using the same one-helper-per-add scheme as
        /// add_CreateCallout.
        /// </summary>
        public void add_DestroyCallout(_DOCImageEvents_DestroyCalloutEventHandler handler)
        {
            _DOCImageEvents_SinkHelper tmpSinkHelper;
            int tmpCookie;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                    this.Init();

                tmpSinkHelper = new _DOCImageEvents_SinkHelper();
                tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                // Only this delegate field is set on the new helper; the other event fields stay
                // null, so removes for other events skip it.
                tmpSinkHelper.m_DestroyCalloutDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Unsubscribes a DestroyCallout handler; only a helper whose DestroyCallout delegate
        /// equals the argument is touched.
        /// </summary>
        public void remove_DestroyCallout(_DOCImageEvents_DestroyCalloutEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                    {
                        _DOCImageEvents_SinkHelper tmpSink = (_DOCImageEvents_SinkHelper)this.m_aEventSinkHelpers[tmpIndex];
                        if (tmpSink.m_DestroyCalloutDelegate != null &&
                            (tmpSink.m_DestroyCalloutDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                            // The count taken before removal covers helpers for every event, so
                            // the connection survives while any handler of any kind remains.
                            if (tmpCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes a SelectPane handler through a new advised helper under the provider lock.
        /// </summary>
        public void add_SelectPane(_DOCImageEvents_SelectPaneEventHandler handler)
        {
            _DOCImageEvents_SinkHelper tmpSinkHelper;
            int tmpCookie;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                    this.Init();

                tmpSinkHelper = new _DOCImageEvents_SinkHelper();
                tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_SelectPaneDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Unsubscribes the first SelectPane helper whose delegate equals the handler; if none
        /// matches, the list and connection are left as they were.
        /// </summary>
        public void remove_SelectPane(_DOCImageEvents_SelectPaneEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                    {
                        _DOCImageEvents_SinkHelper tmpSink = (_DOCImageEvents_SinkHelper)this.m_aEventSinkHelpers[tmpIndex];
                        if (tmpSink.m_SelectPaneDelegate != null &&
                            (tmpSink.m_SelectPaneDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                            if (tmpCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes an OpenTextBox handler; Init runs first if no connection is live.
        /// </summary>
        public void add_OpenTextBox(_DOCImageEvents_OpenTextBoxEventHandler handler)
        {
            _DOCImageEvents_SinkHelper tmpSinkHelper;
            int tmpCookie;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                    this.Init();

                tmpSinkHelper = new _DOCImageEvents_SinkHelper();
                tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_OpenTextBoxDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Unsubscribes an OpenTextBox handler, releasing the shared connection point when it
        /// removes the last listed helper.
        /// </summary>
        public void remove_OpenTextBox(_DOCImageEvents_OpenTextBoxEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                    {
                        _DOCImageEvents_SinkHelper tmpSink = (_DOCImageEvents_SinkHelper)this.m_aEventSinkHelpers[tmpIndex];
                        if (tmpSink.m_OpenTextBoxDelegate != null &&
                            (tmpSink.m_OpenTextBoxDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                            if (tmpCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes a CloseTextBox handler, storing the Advise cookie on the helper for the
        /// matching remove.
        /// </summary>
        public void add_CloseTextBox(_DOCImageEvents_CloseTextBoxEventHandler handler)
        {
            _DOCImageEvents_SinkHelper tmpSinkHelper;
            int tmpCookie;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                    this.Init();

                tmpSinkHelper = new _DOCImageEvents_SinkHelper();
                tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_CloseTextBoxDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Unsubscribes a CloseTextBox handler; a null list means nothing is subscribed, so the
        /// method returns without work.
        /// </summary>
        public void remove_CloseTextBox(_DOCImageEvents_CloseTextBoxEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                    {
                        _DOCImageEvents_SinkHelper tmpSink = (_DOCImageEvents_SinkHelper)this.m_aEventSinkHelpers[tmpIndex];
                        if (tmpSink.m_CloseTextBoxDelegate != null &&
                            (tmpSink.m_CloseTextBoxDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                            if (tmpCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes a StartTextEdit handler with its own helper and cookie.
        /// </summary>
        public void add_StartTextEdit(_DOCImageEvents_StartTextEditEventHandler handler)
        {
            _DOCImageEvents_SinkHelper tmpSinkHelper;
            int tmpCookie;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                    this.Init();

                tmpSinkHelper = new _DOCImageEvents_SinkHelper();
                tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_StartTextEditDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Unsubscribes a StartTextEdit handler; the loop stops at the first equal delegate, so
        /// each call removes at most one helper.
        /// </summary>
        public void remove_StartTextEdit(_DOCImageEvents_StartTextEditEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                    {
                        _DOCImageEvents_SinkHelper tmpSink = (_DOCImageEvents_SinkHelper)this.m_aEventSinkHelpers[tmpIndex];
                        if (tmpSink.m_StartTextEditDelegate != null &&
                            (tmpSink.m_StartTextEditDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                            if (tmpCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes a StopTextEdit handler under the provider lock.
        /// </summary>
        public void add_StopTextEdit(_DOCImageEvents_StopTextEditEventHandler handler)
        {
            _DOCImageEvents_SinkHelper tmpSinkHelper;
            int tmpCookie;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                    this.Init();

                tmpSinkHelper = new _DOCImageEvents_SinkHelper();
                tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_StopTextEditDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Unsubscribes a StopTextEdit handler and unadvises its cookie.
        /// </summary>
        public void remove_StopTextEdit(_DOCImageEvents_StopTextEditEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                    {
                        _DOCImageEvents_SinkHelper tmpSink = (_DOCImageEvents_SinkHelper)this.m_aEventSinkHelpers[tmpIndex];
                        if (tmpSink.m_StopTextEditDelegate != null &&
                            (tmpSink.m_StopTextEditDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                            // Same last-helper rule: a count of 1 before removal means the list is
                            // now empty.
                            if (tmpCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes a RotatorStateChange handler; each subscription is its own advise on the
        /// connection point.
        /// </summary>
        public void add_RotatorStateChange(_DOCImageEvents_RotatorStateChangeEventHandler handler)
        {
            _DOCImageEvents_SinkHelper tmpSinkHelper;
            int tmpCookie;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                    this.Init();

                tmpSinkHelper = new _DOCImageEvents_SinkHelper();
                tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_RotatorStateChangeDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Unsubscribes a RotatorStateChange handler, matching only helpers whose
        /// RotatorStateChange field is set.
        /// </summary>
        public void remove_RotatorStateChange(_DOCImageEvents_RotatorStateChangeEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                    {
                        _DOCImageEvents_SinkHelper tmpSink = (_DOCImageEvents_SinkHelper)this.m_aEventSinkHelpers[tmpIndex];
                        if (tmpSink.m_RotatorStateChangeDelegate != null &&
                            (tmpSink.m_RotatorStateChangeDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                            if (tmpCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes an VelneTecError handler through the same lazy-init and advise sequence.
        /// </summary>
        public void add_VelneTecError(_DOCImageEvents_VelneTecErrorEventHandler handler)
        {
            _DOCImageEvents_SinkHelper tmpSinkHelper;
            int tmpCookie;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                    this.Init();

                tmpSinkHelper = new _DOCImageEvents_SinkHelper();
                tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_VelneTecErrorDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Unsubscribes an VelneTecError handler; helpers registered for other events never match here
        /// even if they wrap the same method.
        /// </summary>
        public void remove_VelneTecError(_DOCImageEvents_VelneTecErrorEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                    {
                        _DOCImageEvents_SinkHelper tmpSink = (_DOCImageEvents_SinkHelper)this.m_aEventSinkHelpers[tmpIndex];
                        if (tmpSink.m_VelneTecErrorDelegate != null &&
                            (tmpSink.m_VelneTecErrorDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                            if (tmpCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribes an VelneTecDiagnostic handler with its own helper and cookie.
        /// </summary>
        public void add_VelneTecDiagnostic(_DOCImageEvents_VelneTecDiagnosticEventHandler handler)
        {
            _DOCImageEvents_SinkHelper tmpSinkHelper;
            int tmpCookie;
            lock (this)
            {
                if (this.m_ConnectionPoint == null)
                    this.Init();

                tmpSinkHelper = new _DOCImageEvents_SinkHelper();
                tmpCookie = 0;
                this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                tmpSinkHelper.m_dwCookie = tmpCookie;
                tmpSinkHelper.m_VelneTecDiagnosticDelegate = handler;
                this.m_aEventSinkHelpers.Add(tmpSinkHelper);
            }
        }

        /// <summary>
        /// Unsubscribes an VelneTecDiagnostic handler and tears down the connection when it was the
        /// last listed helper.
        /// </summary>
        public void remove_VelneTecDiagnostic(_DOCImageEvents_VelneTecDiagnosticEventHandler handler)
        {
            lock (this)
            {
                if (this.m_aEventSinkHelpers != null)
                {
                    int tmpCount = this.m_aEventSinkHelpers.Count;
                    for (int tmpIndex = 0; tmpIndex < tmpCount; tmpIndex++)
                    {
                        _DOCImageEvents_SinkHelper tmpSink = (_DOCImageEvents_SinkHelper)this.m_aEventSinkHelpers[tmpIndex];
                        if (tmpSink.m_VelneTecDiagnosticDelegate != null &&
                            (tmpSink.m_VelneTecDiagnosticDelegate.Equals(handler)))
                        {
                            this.m_aEventSinkHelpers.RemoveAt(tmpIndex);
                            this.m_ConnectionPoint.Unadvise(tmpSink.m_dwCookie);
                            // Example: if this diagnostic helper and one error helper are listed,
                            // the count is 2 and the connection is kept for the error helper.
                            if (tmpCount <= 1)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        // Constructor
        public _DOCImageEvents_EventProvider(object container)
        {
            // The cast queries the object for the container interface and throws
            // InvalidCastException if it does not support it; no connection point is looked up
            // until the first add.
            this.m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }

        /// <summary>
        /// Runs the finalizer logic at once, then stops the garbage collector from running it a
        /// second time.
        /// </summary>
        public void Dispose()
        {
            typeof(_DOCImageEvents_EventProvider).GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            // Must come after Finalize so the object is not finalized again later.
            System.GC.SuppressFinalize(this);
        }
    }
}
