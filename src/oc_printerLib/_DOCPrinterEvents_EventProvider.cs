/*
 * Connects managed delegates to a COM component's outgoing event interface through the standard
 * connection-point mechanism. Each add_ call creates one sink helper, advises it on a shared
 * connection point and keeps it in a list together with its cookie and the single delegate it
 * forwards. Each remove_ call finds the first helper holding an equal delegate for that event,
 * unadvises it, and releases the connection point once the last helper is gone. The connection
 * point is looked up lazily, so any add_ may re-create it after a full teardown. Every add and
 * remove locks on the provider instance, so registrations and removals never interleave.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.Versioning;
namespace oc_printerLib
{
	internal sealed partial class _DOCPrinterEvents_EventProvider : _DOCPrinterEvents_Event, System.IDisposable
	{
		/// <summary>
		/// Set once by the constructor and never cleared here; Init asks it for the connection
		/// point each time the provider goes from zero subscriptions to one.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// One sink helper per add_ call, whatever the event. Null before the first add and again
		/// after the last helper is removed; it is always null or non-null together with
		/// m_ConnectionPoint.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Shared by every event kind, because all of them arrive through the same outgoing
		/// interface. Null means no subscription is live, which the add_ methods use as their
		/// signal to call Init.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Runs only under the lock, from an add_ method that found no connection point. It always
		/// replaces the helper list with an empty one, which is correct only because removal nulls
		/// the list and the connection point together.
		/// </summary>
		private void Init()
		{
			IConnectionPoint connectionPoint = null;
			// The interface identifier of the event interface, built from a fixed 16-byte array;
			// it must match the identifier the component publishes, or the lookup below fails.
			Guid riid = new Guid(new byte[]
			{
				137,
				27,
				207,
				87,
				237,
				183,
				191,
				64,
				135,
				178,
				95,
				35,
				201,
				167,
				36,
				145
			});
			// The ComTypes signature returns no HRESULT, so a failed lookup is raised as an
			// exception, and it happens before either field is assigned.
			this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			// Created only after the connection point is stored, so a failed lookup leaves the
			// provider in its previous empty state.
			this.m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Each call adds a new subscription, even for a delegate that is already registered. The
		/// same delegate added twice is advised twice and must be removed twice.
		/// </summary>
		public void add_StartJob(_DOCPrinterEvents_StartJobEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				// Every event gets its own helper object, and each helper carries exactly one
				// delegate field, so one helper never raises more than one kind of event.
				_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = new _DOCPrinterEvents_SinkHelper();
				int dwCookie = 0;
				// Advise hands the helper to the component and returns a cookie. If it throws, the
				// helper is never added to the list, so nothing is left to clean up on the managed
				// side.
				this.m_ConnectionPoint.Advise(_DOCPrinterEvents_SinkHelper, out dwCookie);
				// The cookie is kept on the helper because Unadvise needs it to detach this exact
				// registration later.
				_DOCPrinterEvents_SinkHelper.m_dwCookie = dwCookie;
				_DOCPrinterEvents_SinkHelper.m_StartJobDelegate = handler;
				// The list is what remove_ searches. A helper that is advised but missing from the
				// list could never be unadvised through this provider.
				this.m_aEventSinkHelpers.Add(_DOCPrinterEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Removes at most one registration per call: the first helper in list order whose StartJob
		/// delegate equals the argument. An unknown handler, a null handler or an empty provider
		/// leaves everything unchanged.
		/// </summary>
		public void remove_StartJob(_DOCPrinterEvents_StartJobEventHandler handler)
		{
			lock (this)
			{
				// Null when nothing was ever added or everything was already removed; the method
				// then returns without touching the connection point.
				if (this.m_aEventSinkHelpers != null)
				{
					// The count is taken before any removal. The teardown test below relies on
					// this snapshot, not on the list size after RemoveAt.
					int count = this.m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = (_DOCPrinterEvents_SinkHelper)this.m_aEventSinkHelpers[num];
							// Delegate equality compares target and method, so a fresh delegate
							// built from the same method on the same object matches. Helpers for
							// other events have a null StartJob field and are skipped.
							if (_DOCPrinterEvents_SinkHelper.m_StartJobDelegate != null && _DOCPrinterEvents_SinkHelper.m_StartJobDelegate.Equals(handler))
							{
								// Removed from the list before Unadvise. If Unadvise throws, the
								// helper is already out of the list and will not be matched again.
								this.m_aEventSinkHelpers.RemoveAt(num);
								this.m_ConnectionPoint.Unadvise(_DOCPrinterEvents_SinkHelper.m_dwCookie);
								// Example: with two helpers, count is 2 and the connection point
								// stays. When the last one is removed, count is 1, so the
								// connection point is released and both fields are nulled. The
								// next add_ then runs Init again.
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								// Stops after the first match, so duplicate registrations of one
								// delegate stay in place until removed one by one.
								break;
							}
							num++;
							// Ends the linear scan when every snapshot index has been checked
							// without a match.
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Same pattern as add_StartJob, filling only the EndJob slot of a new helper.
		/// </summary>
		public void add_EndJob(_DOCPrinterEvents_EndJobEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = new _DOCPrinterEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(_DOCPrinterEvents_SinkHelper, out dwCookie);
				_DOCPrinterEvents_SinkHelper.m_dwCookie = dwCookie;
				_DOCPrinterEvents_SinkHelper.m_EndJobDelegate = handler;
				this.m_aEventSinkHelpers.Add(_DOCPrinterEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Matches on the EndJob field only. A helper added for StartJob with the same delegate
		/// object is never removed here.
		/// </summary>
		public void remove_EndJob(_DOCPrinterEvents_EndJobEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = (_DOCPrinterEvents_SinkHelper)this.m_aEventSinkHelpers[num];
							if (_DOCPrinterEvents_SinkHelper.m_EndJobDelegate != null && _DOCPrinterEvents_SinkHelper.m_EndJobDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(num);
								this.m_ConnectionPoint.Unadvise(_DOCPrinterEvents_SinkHelper.m_dwCookie);
								// Helpers for any other event keep the connection point alive,
								// since count covers every event kind.
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Subscribes one FirstPrinter delegate through a new helper and cookie; it may trigger
		/// Init if no subscription is live.
		/// </summary>
		public void add_FirstPrinter(_DOCPrinterEvents_FirstPrinterEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = new _DOCPrinterEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(_DOCPrinterEvents_SinkHelper, out dwCookie);
				_DOCPrinterEvents_SinkHelper.m_dwCookie = dwCookie;
				_DOCPrinterEvents_SinkHelper.m_FirstPrinterDelegate = handler;
				this.m_aEventSinkHelpers.Add(_DOCPrinterEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Removes the first helper whose FirstPrinter delegate equals the argument, and tears down
		/// the shared connection point if it was the only helper left.
		/// </summary>
		public void remove_FirstPrinter(_DOCPrinterEvents_FirstPrinterEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = (_DOCPrinterEvents_SinkHelper)this.m_aEventSinkHelpers[num];
							if (_DOCPrinterEvents_SinkHelper.m_FirstPrinterDelegate != null && _DOCPrinterEvents_SinkHelper.m_FirstPrinterDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(num);
								this.m_ConnectionPoint.Unadvise(_DOCPrinterEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers a NextPrinter handler. Each call costs one Advise on the component, regardless
		/// of how many handlers already exist.
		/// </summary>
		public void add_NextPrinter(_DOCPrinterEvents_NextPrinterEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = new _DOCPrinterEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(_DOCPrinterEvents_SinkHelper, out dwCookie);
				_DOCPrinterEvents_SinkHelper.m_dwCookie = dwCookie;
				_DOCPrinterEvents_SinkHelper.m_NextPrinterDelegate = handler;
				this.m_aEventSinkHelpers.Add(_DOCPrinterEvents_SinkHelper);
			}
		}

		/// <summary>
		/// The NextPrinter counterpart of the removal scan. A non-matching handler leaves both the
		/// list and the component's registrations untouched.
		/// </summary>
		public void remove_NextPrinter(_DOCPrinterEvents_NextPrinterEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = (_DOCPrinterEvents_SinkHelper)this.m_aEventSinkHelpers[num];
							if (_DOCPrinterEvents_SinkHelper.m_NextPrinterDelegate != null && _DOCPrinterEvents_SinkHelper.m_NextPrinterDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(num);
								this.m_ConnectionPoint.Unadvise(_DOCPrinterEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers a FirstTemplate handler under the provider lock.
		/// </summary>
		public void add_FirstTemplate(_DOCPrinterEvents_FirstTemplateEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = new _DOCPrinterEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(_DOCPrinterEvents_SinkHelper, out dwCookie);
				_DOCPrinterEvents_SinkHelper.m_dwCookie = dwCookie;
				_DOCPrinterEvents_SinkHelper.m_FirstTemplateDelegate = handler;
				this.m_aEventSinkHelpers.Add(_DOCPrinterEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Scans helpers in insertion order for a FirstTemplate delegate equal to the argument and
		/// detaches only that one.
		/// </summary>
		public void remove_FirstTemplate(_DOCPrinterEvents_FirstTemplateEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = (_DOCPrinterEvents_SinkHelper)this.m_aEventSinkHelpers[num];
							if (_DOCPrinterEvents_SinkHelper.m_FirstTemplateDelegate != null && _DOCPrinterEvents_SinkHelper.m_FirstTemplateDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(num);
								this.m_ConnectionPoint.Unadvise(_DOCPrinterEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers a NextTemplate handler, advising a new helper and recording its cookie.
		/// </summary>
		public void add_NextTemplate(_DOCPrinterEvents_NextTemplateEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = new _DOCPrinterEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(_DOCPrinterEvents_SinkHelper, out dwCookie);
				_DOCPrinterEvents_SinkHelper.m_dwCookie = dwCookie;
				_DOCPrinterEvents_SinkHelper.m_NextTemplateDelegate = handler;
				this.m_aEventSinkHelpers.Add(_DOCPrinterEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Removes one NextTemplate registration. The cookie stored at add time is what identifies
		/// it to the component.
		/// </summary>
		public void remove_NextTemplate(_DOCPrinterEvents_NextTemplateEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = (_DOCPrinterEvents_SinkHelper)this.m_aEventSinkHelpers[num];
							if (_DOCPrinterEvents_SinkHelper.m_NextTemplateDelegate != null && _DOCPrinterEvents_SinkHelper.m_NextTemplateDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(num);
								this.m_ConnectionPoint.Unadvise(_DOCPrinterEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers a FirstDataField handler. Like every add_, it reuses an existing connection
		/// point when one is live.
		/// </summary>
		public void add_FirstDataField(_DOCPrinterEvents_FirstDataFieldEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = new _DOCPrinterEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(_DOCPrinterEvents_SinkHelper, out dwCookie);
				_DOCPrinterEvents_SinkHelper.m_dwCookie = dwCookie;
				_DOCPrinterEvents_SinkHelper.m_FirstDataFieldDelegate = handler;
				this.m_aEventSinkHelpers.Add(_DOCPrinterEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Detaches the first matching FirstDataField helper. Releasing the connection point
		/// depends on the total helper count, not on how many FirstDataField helpers remain.
		/// </summary>
		public void remove_FirstDataField(_DOCPrinterEvents_FirstDataFieldEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = (_DOCPrinterEvents_SinkHelper)this.m_aEventSinkHelpers[num];
							if (_DOCPrinterEvents_SinkHelper.m_FirstDataFieldDelegate != null && _DOCPrinterEvents_SinkHelper.m_FirstDataFieldDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(num);
								this.m_ConnectionPoint.Unadvise(_DOCPrinterEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers a NextDataField handler through its own helper.
		/// </summary>
		public void add_NextDataField(_DOCPrinterEvents_NextDataFieldEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = new _DOCPrinterEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(_DOCPrinterEvents_SinkHelper, out dwCookie);
				_DOCPrinterEvents_SinkHelper.m_dwCookie = dwCookie;
				_DOCPrinterEvents_SinkHelper.m_NextDataFieldDelegate = handler;
				this.m_aEventSinkHelpers.Add(_DOCPrinterEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Removes one NextDataField registration, or does nothing when no helper holds an equal
		/// delegate.
		/// </summary>
		public void remove_NextDataField(_DOCPrinterEvents_NextDataFieldEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = (_DOCPrinterEvents_SinkHelper)this.m_aEventSinkHelpers[num];
							if (_DOCPrinterEvents_SinkHelper.m_NextDataFieldDelegate != null && _DOCPrinterEvents_SinkHelper.m_NextDataFieldDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(num);
								this.m_ConnectionPoint.Unadvise(_DOCPrinterEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers a FirstTextField handler; the helper joins the same list as every other
		/// event's helpers.
		/// </summary>
		public void add_FirstTextField(_DOCPrinterEvents_FirstTextFieldEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = new _DOCPrinterEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(_DOCPrinterEvents_SinkHelper, out dwCookie);
				_DOCPrinterEvents_SinkHelper.m_dwCookie = dwCookie;
				_DOCPrinterEvents_SinkHelper.m_FirstTextFieldDelegate = handler;
				this.m_aEventSinkHelpers.Add(_DOCPrinterEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Removes the first FirstTextField helper with an equal delegate and unadvises it by its
		/// cookie.
		/// </summary>
		public void remove_FirstTextField(_DOCPrinterEvents_FirstTextFieldEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = (_DOCPrinterEvents_SinkHelper)this.m_aEventSinkHelpers[num];
							if (_DOCPrinterEvents_SinkHelper.m_FirstTextFieldDelegate != null && _DOCPrinterEvents_SinkHelper.m_FirstTextFieldDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(num);
								this.m_ConnectionPoint.Unadvise(_DOCPrinterEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers a NextTextField handler, advising the component before the helper is stored.
		/// </summary>
		public void add_NextTextField(_DOCPrinterEvents_NextTextFieldEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = new _DOCPrinterEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(_DOCPrinterEvents_SinkHelper, out dwCookie);
				_DOCPrinterEvents_SinkHelper.m_dwCookie = dwCookie;
				_DOCPrinterEvents_SinkHelper.m_NextTextFieldDelegate = handler;
				this.m_aEventSinkHelpers.Add(_DOCPrinterEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Removes one NextTextField registration. The last removal of any kind releases the
		/// connection point.
		/// </summary>
		public void remove_NextTextField(_DOCPrinterEvents_NextTextFieldEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = (_DOCPrinterEvents_SinkHelper)this.m_aEventSinkHelpers[num];
							if (_DOCPrinterEvents_SinkHelper.m_NextTextFieldDelegate != null && _DOCPrinterEvents_SinkHelper.m_NextTextFieldDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(num);
								this.m_ConnectionPoint.Unadvise(_DOCPrinterEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers an VelneTecError handler in the same way as the other events.
		/// </summary>
		public void add_VelneTecError(_DOCPrinterEvents_VelneTecErrorEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = new _DOCPrinterEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(_DOCPrinterEvents_SinkHelper, out dwCookie);
				_DOCPrinterEvents_SinkHelper.m_dwCookie = dwCookie;
				_DOCPrinterEvents_SinkHelper.m_VelneTecErrorDelegate = handler;
				this.m_aEventSinkHelpers.Add(_DOCPrinterEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Detaches the first helper whose VelneTecError delegate equals the argument.
		/// </summary>
		public void remove_VelneTecError(_DOCPrinterEvents_VelneTecErrorEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = (_DOCPrinterEvents_SinkHelper)this.m_aEventSinkHelpers[num];
							if (_DOCPrinterEvents_SinkHelper.m_VelneTecErrorDelegate != null && _DOCPrinterEvents_SinkHelper.m_VelneTecErrorDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(num);
								this.m_ConnectionPoint.Unadvise(_DOCPrinterEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Registers an VelneTecDiagnostic handler through a new helper and cookie.
		/// </summary>
		public void add_VelneTecDiagnostic(_DOCPrinterEvents_VelneTecDiagnosticEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = new _DOCPrinterEvents_SinkHelper();
				int dwCookie = 0;
				this.m_ConnectionPoint.Advise(_DOCPrinterEvents_SinkHelper, out dwCookie);
				_DOCPrinterEvents_SinkHelper.m_dwCookie = dwCookie;
				_DOCPrinterEvents_SinkHelper.m_VelneTecDiagnosticDelegate = handler;
				this.m_aEventSinkHelpers.Add(_DOCPrinterEvents_SinkHelper);
			}
		}

		/// <summary>
		/// Removes one VelneTecDiagnostic registration and performs the shared teardown when it was the
		/// last helper of any kind.
		/// </summary>
		public void remove_VelneTecDiagnostic(_DOCPrinterEvents_VelneTecDiagnosticEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					int num = 0;
					if (0 < count)
					{
						while (true)
						{
							_DOCPrinterEvents_SinkHelper _DOCPrinterEvents_SinkHelper = (_DOCPrinterEvents_SinkHelper)this.m_aEventSinkHelpers[num];
							if (_DOCPrinterEvents_SinkHelper.m_VelneTecDiagnosticDelegate != null && _DOCPrinterEvents_SinkHelper.m_VelneTecDiagnosticDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(num);
								this.m_ConnectionPoint.Unadvise(_DOCPrinterEvents_SinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							num++;
							if (num >= count)
							{
								break;
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only stores the container and makes no COM calls, so nothing is looked up until the
		/// first add_. A container that does not implement the interface fails the cast right here.
		/// </summary>
		public _DOCPrinterEvents_EventProvider(object container)
		{
			this.m_ConnectionPointContainer = (IConnectionPointContainer)container;
		}

		/// <summary>
		/// Finalization is suppressed after the reflective call, so the same cleanup is not run a
		/// second time by the garbage collector.
		/// </summary>
		public void Dispose()
		{
			// Uses reflection to find a non-public instance method named Finalize on this type and
			// invokes it directly, because C# does not allow calling a finalizer by name.
			typeof(_DOCPrinterEvents_EventProvider).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(this, null);
			System.GC.SuppressFinalize(this);
		}
	}
}
