/*
 * Forwards incoming _DOCImageEvents calls to delegates. Each interface method checks its own
 * public delegate field and, if one is assigned, invokes it with the same arguments; if the field
 * is null, the call does nothing. Code in the same assembly creates the helper and then assigns
 * whichever handlers it needs.
 */
namespace QualeLia {

    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    /// <summary>
    /// FHidden hides the type in the type library. ClassInterfaceType.None stops a class interface
    /// being generated, so COM clients see the object only through the interfaces it implements,
    /// here _DOCImageEvents.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _DOCImageEvents_SinkHelper : _DOCImageEvents
    {
        /// <summary>
        /// There is one delegate field per event method. A null field makes that event a no-op, and
        /// assigning null later detaches the handler. Several handlers can be combined into one
        /// field and are all invoked.
        /// </summary>
        public _DOCImageEvents_CreateCalloutEventHandler m_CreateCalloutDelegate;
        public _DOCImageEvents_DestroyCalloutEventHandler m_DestroyCalloutDelegate;
        public _DOCImageEvents_SelectPaneEventHandler m_SelectPaneDelegate;
        public _DOCImageEvents_OpenTextBoxEventHandler m_OpenTextBoxDelegate;
        public _DOCImageEvents_CloseTextBoxEventHandler m_CloseTextBoxDelegate;
        public _DOCImageEvents_StartTextEditEventHandler m_StartTextEditDelegate;
        public _DOCImageEvents_StopTextEditEventHandler m_StopTextEditDelegate;
        public _DOCImageEvents_RotatorStateChangeEventHandler m_RotatorStateChangeDelegate;
        public _DOCImageEvents_VelneTecErrorEventHandler m_VelneTecErrorDelegate;
        public _DOCImageEvents_VelneTecDiagnosticEventHandler m_VelneTecDiagnosticDelegate;
        /// <summary>
        /// The constructor sets this to 0, and nothing in this class reads or changes it afterward.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Every method below follows this pattern. The field is checked for null before the call,
        /// so an event that arrives with no handler attached raises no NullReferenceException.
        /// </summary>
        public void CreateCallout(int a)
        {
            if (this.m_CreateCalloutDelegate != null)
            {
                this.m_CreateCalloutDelegate(a);
                return;
            }
        }

        public void DestroyCallout(int a)
        {
            if (this.m_DestroyCalloutDelegate != null)
            {
                this.m_DestroyCalloutDelegate(a);
                return;
            }
        }

        public void SelectPane(Int16 a)
        {
            if (this.m_SelectPaneDelegate != null)
            {
                this.m_SelectPaneDelegate(a);
                return;
            }
        }

        public void OpenTextBox(Int16 a)
        {
            if (this.m_OpenTextBoxDelegate != null)
            {
                this.m_OpenTextBoxDelegate(a);
                return;
            }
        }

        public void CloseTextBox(Int16 a)
        {
            if (this.m_CloseTextBoxDelegate != null)
            {
                this.m_CloseTextBoxDelegate(a);
                return;
            }
        }

        public void StartTextEdit(Int16 a)
        {
            if (this.m_StartTextEditDelegate != null)
            {
                this.m_StartTextEditDelegate(a);
                return;
            }
        }

        public void StopTextEdit(Int16 a)
        {
            if (this.m_StopTextEditDelegate != null)
            {
                this.m_StopTextEditDelegate(a);
                return;
            }
        }

        /// <summary>
        /// The two Int16 values and the double are passed through in the same order, without
        /// conversion.
        /// </summary>
        public void RotatorStateChange(Int16 a, Int16 b, double c)
        {
            if (this.m_RotatorStateChangeDelegate != null)
            {
                this.m_RotatorStateChangeDelegate(a, b, c);
                return;
            }
        }

        /// <summary>
        /// The strings are handed to the handler exactly as received, including any null.
        /// </summary>
        public void VelneTecError(string a, string b, Int16 c, string d)
        {
            if (this.m_VelneTecErrorDelegate != null)
            {
                this.m_VelneTecErrorDelegate(a, b, c, d);
                return;
            }
        }

        public void VelneTecDiagnostic(string a, string b, string c)
        {
            if (this.m_VelneTecDiagnosticDelegate != null)
            {
                this.m_VelneTecDiagnosticDelegate(a, b, c);
                return;
            }
        }

        /// <summary>
        /// Because this is internal, only code in this assembly can construct the helper. The
        /// explicit nulls and zero match the defaults the runtime already gives these fields.
        /// </summary>
        internal _DOCImageEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_CreateCalloutDelegate = null;
            this.m_DestroyCalloutDelegate = null;
            this.m_SelectPaneDelegate = null;
            this.m_OpenTextBoxDelegate = null;
            this.m_CloseTextBoxDelegate = null;
            this.m_StartTextEditDelegate = null;
            this.m_StopTextEditDelegate = null;
            this.m_RotatorStateChangeDelegate = null;
            this.m_VelneTecErrorDelegate = null;
            this.m_VelneTecDiagnosticDelegate = null;
        }
    }
}
