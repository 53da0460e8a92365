/*
 * Exposes a COM connection-point container's link events as four .NET events: link request, link
 * response, error and diagnostic. The container passed to the constructor is kept. The first
 * subscription finds one connection point through Init. Every add advises a new sink helper and
 * stores that helper's cookie and delegate in a single list shared by all four events. Every
 * remove unadvises the matching helper. When that helper was the only one left, the connection
 * point is released and the state is cleared. All adds and removes lock on the instance.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;

namespace OC_LINKLib {
    internal sealed partial class _DOCLinkEvents_EventProvider : _DOCLinkEvents_Event, IDisposable {
        /// <summary>
        /// Set once by the constructor and read only by Init. It is never cleared, so Init can look
        /// up the connection point again after a full release.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Holds one sink helper per live subscription, whatever its event type. It is null before
        /// the first add and after the last remove, which is why every remove checks for null.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;
        /// <summary>
        /// Runs from an add whenever m_ConnectionPoint is null. It asks the container for the
        /// connection point of the event interface named by the fixed GUID, then starts a new,
        /// empty helper list.
        /// </summary>
        private void Init() {
            IConnectionPoint connectionPoint = null;
            System.Guid eventsGuid = new System.Guid(new byte[] {0xAC, 0xF1, 0x53, 0x92, 0x39, 0xC5, 0x83, 0x46, 0x99, 0xA4, 0x30, 0x46, 0xCB, 0x25, 0x4E, 0x37});
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out connectionPoint);
            m_ConnectionPoint = (IConnectionPoint)connectionPoint;
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        public event _DOCLinkEvents_LinkedRequestEventHandler LinkedRequest {
            add {
                // The same instance lock guards every add and remove, so Init, Advise and the list
                // changes of different events never interleave.
                lock (this) {
                    if (m_ConnectionPoint == null) Init();
                    _DOCLinkEvents_SinkHelper helper = new _DOCLinkEvents_SinkHelper();
                    int cookie = 0;
                    // The cookie that Advise returns is the only handle remove can pass to
                    // Unadvise, so it is stored on the helper.
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_LinkedRequestDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove {
                lock (this) {
                    if (m_aEventSinkHelpers != null) {
                        // The count is taken before RemoveAt, so count <= 1 means the matched
                        // helper was the last one of any event type. Example: one LinkedRequest
                        // helper and one VelneTecError helper give count 2 here, so removing
                        // LinkedRequest keeps the connection point.
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count) {
                            do {
                                _DOCLinkEvents_SinkHelper helper = (_DOCLinkEvents_SinkHelper)m_aEventSinkHelpers[index];
                                // Only the first helper whose LinkedRequest delegate equals value
                                // is removed. If the same handler was added twice, two removes are
                                // needed. A handler that was never added matches nothing, and the
                                // remove does nothing.
                                if (helper.m_LinkedRequestDelegate != null && helper.m_LinkedRequestDelegate.Equals(value)) {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if (count <= 1) {
                                        // Releases the connection point once no subscriber
                                        // remains.
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        // With both fields null, later removes do nothing and the
                                        // next add runs Init again.
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index++;
                            } while (index < count);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same add and remove pattern as LinkedRequest, but reads and writes the
        /// helper's LinkedResponse delegate field.
        /// </summary>
        public event _DOCLinkEvents_LinkedResponseEventHandler LinkedResponse {
            add {
                lock (this) {
                    if (m_ConnectionPoint == null) Init();
                    _DOCLinkEvents_SinkHelper helper = new _DOCLinkEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_LinkedResponseDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove {
                lock (this) {
                    if (m_aEventSinkHelpers != null) {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count) {
                            do {
                                _DOCLinkEvents_SinkHelper helper = (_DOCLinkEvents_SinkHelper)m_aEventSinkHelpers[index];
                                // Matching looks only at the LinkedResponse field, so a helper
                                // created for another event never matches here, even when its
                                // handler is equal.
                                if (helper.m_LinkedResponseDelegate != null && helper.m_LinkedResponseDelegate.Equals(value)) {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    if (count <= 1) {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index++;
                            } while (index < count);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same pattern for the error event, using the helper's VelneTecError delegate
        /// field.
        /// </summary>
        public event _DOCLinkEvents_VelneTecErrorEventHandler VelneTecError {
            add {
                lock (this) {
                    if (m_ConnectionPoint == null) Init();
                    _DOCLinkEvents_SinkHelper helper = new _DOCLinkEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_VelneTecErrorDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove {
                lock (this) {
                    if (m_aEventSinkHelpers != null) {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count) {
                            do {
                                _DOCLinkEvents_SinkHelper helper = (_DOCLinkEvents_SinkHelper)m_aEventSinkHelpers[index];
                                if (helper.m_VelneTecErrorDelegate != null && helper.m_VelneTecErrorDelegate.Equals(value)) {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    // As with the other events, count is the size before removal,
                                    // so 1 here means the list is now empty.
                                    if (count <= 1) {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index++;
                            } while (index < count);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Follows the same pattern for the diagnostic event, using the helper's VelneTecDiagnostic
        /// delegate field.
        /// </summary>
        public event _DOCLinkEvents_VelneTecDiagnosticEventHandler VelneTecDiagnostic {
            add {
                lock (this) {
                    if (m_ConnectionPoint == null) Init();
                    _DOCLinkEvents_SinkHelper helper = new _DOCLinkEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise(helper, out cookie);
                    helper.m_dwCookie = cookie;
                    helper.m_VelneTecDiagnosticDelegate = value;
                    m_aEventSinkHelpers.Add(helper);
                }
            }
            remove {
                lock (this) {
                    if (m_aEventSinkHelpers != null) {
                        int count = m_aEventSinkHelpers.Count;
                        int index = 0;
                        if (0 < count) {
                            do {
                                _DOCLinkEvents_SinkHelper helper = (_DOCLinkEvents_SinkHelper)m_aEventSinkHelpers[index];
                                if (helper.m_VelneTecDiagnosticDelegate != null && helper.m_VelneTecDiagnosticDelegate.Equals(value)) {
                                    m_aEventSinkHelpers.RemoveAt(index);
                                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                                    // Releasing the connection point when the last diagnostic
                                    // helper goes also covers the case where no subscriptions
                                    // remain for the other three events.
                                    if (count <= 1) {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(m_ConnectionPoint);
                                        m_ConnectionPoint = null;
                                        m_aEventSinkHelpers = null;
                                    }
                                    break;
                                }
                                index++;
                            } while (index < count);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// The cast throws InvalidCastException if pContainer does not implement
        /// IConnectionPointContainer. No connection point is looked up until the first add.
        /// </summary>
        public _DOCLinkEvents_EventProvider(object pContainer) {
            m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
        }
        public void Dispose() {
            // Looks up this type's non-public instance Finalize method by reflection and invokes
            // it. It then suppresses finalization so the garbage collector does not run it a
            // second time.
            typeof(_DOCLinkEvents_EventProvider).GetMethod("Finalize", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this, null);
            System.GC.SuppressFinalize(this);
        }
    }
}
