/*
 * Shows the progress of a media registration run and collects the errors and media ID conflicts
 * reported while it runs. A worker thread or the UI thread calls the public setters and event
 * handlers. Each one wraps its work in a delegate and runs it on the UI thread through Invoke,
 * which waits for it to finish, so the counters and controls are changed from one thread only.
 * SetTotalRequested and SetTotalComplete feed UpdateProgressBar. SetFinished ends the run: with no
 * errors or conflicts the form closes itself at once, otherwise it stays open so the user can read
 * or save the lists.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

using Infragistics.Win;
using Infragistics.Win.UltraWinProgressBar;

using RENLAREL.Win32;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.Database;
using RENLAREL.OblaRo.Controls;

namespace RENLAREL.OblaRo.Boxes
{
  /// <summary>
  /// Summary description for CFRegisterStatus.
  /// </summary>
  public class CFRegisterStatus : System.Windows.Forms.Form
  {
    private Infragistics.Win.UltraWinProgressBar.UltraProgressBar m_ctrlSplitterProgress;
    private System.Windows.Forms.Button m_ctrlSaveErrors;
    private System.Windows.Forms.Label m_ctrlProgressBarLabel;
    private System.Windows.Forms.Label m_ctrlStatusLabel;
    private System.Windows.Forms.Label m_ctrlIDConflictsLabel;
    private RENLAREL.OblaRo.Controls.COCSysMessageCtrl m_ctrlIDConflicts;
    private System.Windows.Forms.Label m_ctrlErrorsLabel;
    private System.Windows.Forms.Label m_ctrlStatus;
    private RENLAREL.OblaRo.Controls.COCSysMessageCtrl m_ctrlErrorMessages;
    private System.Windows.Forms.Button m_ctrlClose;
    /// <summary>
    /// Initialize routes Elapsed to OnCloseTimer and leaves the timer disabled; OnCloseTimer turns
    /// it off again on every close.
    /// </summary>
    private System.Timers.Timer m_sysTimer = new System.Timers.Timer(500);
    private UltraProgressBar m_ctrlRegisterProgress;
    private string m_strTitle = "";

    private string      m_strStatus     = "";
    private bool        m_bFinished     = false;
    private long        m_lTotalErrors  = 0;
    private long        m_lTotalConflicts  = 0;
    /// <summary>
    /// Defaults to 100 so that, until a real total is set, TotalComplete maps straight to a
    /// percentage in UpdateProgressBar.
    /// </summary>
    private long        m_lTotalRequested  = 100;
    private long        m_lTotalComplete = 0;

    /// <summary>
    /// Column objects shared with the message lists; OnError and OnMediaIDConflict set their Text
    /// just before each Add, so each row is staged through these fields.
    /// </summary>
    RENLAREL.OblaRo.Controls.COCSysMessageCtrlColumn m_colMessage = new RENLAREL.OblaRo.Controls.COCSysMessageCtrlColumn("Message");
    RENLAREL.OblaRo.Controls.COCSysMessageCtrlColumn m_colRequestedID = new RENLAREL.OblaRo.Controls.COCSysMessageCtrlColumn("Requested");
    RENLAREL.OblaRo.Controls.COCSysMessageCtrlColumn m_colAssignedID = new RENLAREL.OblaRo.Controls.COCSysMessageCtrlColumn("Assigned");

    /// <summary>
    /// Initializes a new instance of the CFRegisterStatus class.
    /// </summary>
    public CFRegisterStatus()
    {
      // This call is required by the Windows Form Designer.
      InitializeComponent();

      // Must follow InitializeComponent, because Initialize adds columns to list controls that
      // InitializeComponent creates.
      Initialize();
    } // CFRegisterStatus

    /// <summary>
    /// Initializes a new instance of the CFRegisterStatus class.
    /// </summary>
    /// <param name="strTitle">The window title.</param>
    public CFRegisterStatus(string strTitle)
    {
      // This call is required by the Windows Form Designer.
      InitializeComponent();

      // Goes through SetTitle, so the form caption is set as well as the field.
      Title = strTitle;

      Initialize();
    } // CFRegisterStatus

    #region Properties

    /// <summary>
    /// Every property setter calls the matching Set method, so assigning a property from a worker
    /// thread is marshalled the same way as calling the method.
    /// </summary>
    public bool Finished
    {
      get { return m_bFinished; }
      set { SetFinished(value); }
    }

    public string Status
    {
      get { return m_strStatus; }
      set { SetStatus(value); }
    }

    public string Title
    {
      get { return m_strTitle; }
      set { SetTitle(value); }
    }

    public long TotalErrors
    {
      get { return m_lTotalErrors; }
      set { SetTotalErrors(value); }
    }

    public long TotalConflicts
    {
      get { return m_lTotalConflicts; }
      set { SetTotalConflicts(value); }
    }
    
    public long TotalRequested
    {
      get { return m_lTotalRequested; }
      set { SetTotalRequested(value); }
    }

    public long TotalComplete
    {
      get { return m_lTotalComplete; }
      set { SetTotalComplete(value); }
    }

    #endregion Properties

    /// <summary>
    /// Runs the same close path as the close handler, so the form closes with OK if Finished is
    /// already true and with Cancel otherwise.
    /// </summary>
    public void Cancel()
    {
      System.Windows.Forms.MethodInvoker Invoke = delegate ()
      {
        OnClickClose(this, null);
      };
      // Invoke is synchronous: the caller's thread waits until the delegate has run on the UI
      // thread, and the early return stops it from running a second time.
      if (InvokeRequired)
      {
        this.Invoke(Invoke);
        return;
      }
      Invoke();
      return;
    } // Cancel

    public void EnableCancel(bool bEnabled)
    {
      System.Windows.Forms.MethodInvoker Invoke = delegate ()
      {
        // Skips the change once the button is gone or disposed, so a late call after the form has
        // closed does nothing.
        if (m_ctrlClose != null)
        {
          if (m_ctrlClose.IsDisposed == false)
          {
            m_ctrlClose.Enabled = bEnabled;
          }
        }
      };
      if (InvokeRequired)
      {
        this.Invoke(Invoke);
        return;
      }
      Invoke();
      return;
    } // EnableCancel

    public void OnError(object O, COCSysEventArgs Args)
    {
      System.Windows.Forms.MethodInvoker Invoke = delegate ()
      {
        try
        {
          if (m_ctrlErrorMessages != null && m_colMessage != null)
          {
            // The message is staged in the column before Add, so the added row takes this text.
            m_colMessage.Text = Args.Message;

            m_ctrlErrorMessages.Add();

            // The Save Errors button starts disabled, and the first reported error turns it on.
            m_ctrlSaveErrors.Visible = true;
            m_ctrlSaveErrors.Enabled = true;
          }
          // Counts the error even when the list control is missing, so TotalErrors still decides
          // in SetFinished whether the form closes by itself.
          SetTotalErrors(m_lTotalErrors + 1);
        }
        catch
        {
        }
      };
      if (InvokeRequired)
      {
        this.Invoke(Invoke);
        return;
      }
      Invoke();
      return;
    } // OnError

    public void OnMediaIDConflict(string strRequestedID, string strAssignedID)
    {
      System.Windows.Forms.MethodInvoker Invoke = delegate ()
      {
        try
        {
          if (m_colRequestedID != null)
          {
            m_colRequestedID.Text = strRequestedID;
          }
          if (m_colAssignedID != null)
          {
            m_colAssignedID.Text = strAssignedID;
          }

          if (m_ctrlIDConflicts != null)
          {
            m_ctrlIDConflicts.Add();
          }

          // The conflict count is what keeps the form open at the end, together with the error
          // count.
          SetTotalConflicts(m_lTotalConflicts + 1);
        }
        catch
        {
        }
      };
      if (InvokeRequired)
      {
        this.Invoke(Invoke);
        return;
      }
      Invoke();
      return;
    } // OnMediaIDConflict

    public void SetFinished(bool bFinished)
    {
      System.Windows.Forms.MethodInvoker Invoke = delegate ()
      {
        try
        {
          m_bFinished = bFinished;
          // Forces the bar to 100% on finish by making complete equal to requested, whatever the
          // last reported count was.
          m_lTotalComplete = m_lTotalRequested;

          // A clean run (0 errors, 0 conflicts) closes right away with DialogResult OK, or Cancel
          // if bFinished is false. Any error or conflict leaves the form open, relabels the button
          // and beeps instead.
          if (m_lTotalErrors == 0 && m_lTotalConflicts == 0)
          {
            OnCloseTimer(null, null);
          }
          else
          {
            if (m_ctrlClose != null)
            {
              // Image index 1 goes with the finished "OK" state and 0 with the "Cancel" state.
              m_ctrlClose.ImageIndex = (m_bFinished) ? 1 : 0; // Check : Exit;

              m_ctrlClose.Text = (m_bFinished) ? "&OK" : "&Cancel";
            }
            UpdateProgressBar();

            Win32.User.MessageBeep(0);
          }
        }
        catch
        {
        }
      };
      if (InvokeRequired)
      {
        this.Invoke(Invoke);
        return;
      }
      Invoke();
      return;
    } // SetFinished

    public void SetStatus(string strStatus)
    {
      System.Windows.Forms.MethodInvoker Invoke = delegate ()
      {
        try
        {
          m_strStatus = strStatus;
          if (m_ctrlStatus != null)
          {
            m_ctrlStatus.Text = m_strStatus;
            // Refresh and DoEvents repaint the label and process pending messages, so new status
            // text shows even when the caller is doing long work on the UI thread.
            m_ctrlStatus.Refresh();
            System.Windows.Forms.Application.DoEvents();
          }
        }
        catch
        {
        }
      };
      if (InvokeRequired)
      {
        this.Invoke(Invoke);
        return;
      }
      Invoke();
      return;
    } // SetSatus

    public void SetTitle(string strTitle)
    {
      System.Windows.Forms.MethodInvoker Invoke = delegate ()
      {
        try
        {
          m_strTitle = strTitle;
          Text = m_strTitle;
        }
        catch
        {
        }
      };
      if (InvokeRequired)
      {
        this.Invoke(Invoke);
        return;
      }
      Invoke();
      return;
    } // SetTitle

    public void SetTotalErrors(long lTotal)
    {
      System.Windows.Forms.MethodInvoker Invoke = delegate ()
      {
        try
        {
          m_lTotalErrors = lTotal;
          if (m_ctrlErrorsLabel != null)
          {
            // Label wording by count: 0 gives "No errors:", 1 gives "1 error:", 3 gives "3
            // errors:". Any count above zero also turns the label red with white text.
            if (m_lTotalErrors == 0)
            {
              m_ctrlErrorsLabel.Text = "No errors:";
            }
            else if (m_lTotalErrors == 1)
            {
              m_ctrlErrorsLabel.Text = "1 error:";
            }
            else
            {
              m_ctrlErrorsLabel.Text = m_lTotalErrors.ToString() + " errors:";
            }

            if (m_lTotalErrors > 0)
            {
              m_ctrlErrorsLabel.BackColor = Color.Red;
              m_ctrlErrorsLabel.ForeColor = Color.White;
            }
            else
            {
              m_ctrlErrorsLabel.BackColor = SystemColors.Control;
              m_ctrlErrorsLabel.ForeColor = SystemColors.ControlText;
            }
          }
        }
        catch
        {
        }
      };
      if (InvokeRequired)
      {
        this.Invoke(Invoke);
        return;
      }
      Invoke();
      return;
    } // SetTotalErrors

    public void SetTotalConflicts(long lTotal)
    {
      System.Windows.Forms.MethodInvoker Invoke = delegate ()
      {
        try
        {
          m_lTotalConflicts = lTotal;
          if (m_ctrlIDConflictsLabel != null)
          {
            // Same wording scheme as the error label, for example 2 gives "2 Media ID Conflicts:",
            // but the colours never change here.
            if (m_lTotalConflicts == 0)
            {
              m_ctrlIDConflictsLabel.Text = "Media ID Conflicts:";
            }
            else if (m_lTotalConflicts == 1)
            {
              m_ctrlIDConflictsLabel.Text = "1 Media ID Conflict:";
            }
            else
            {
              m_ctrlIDConflictsLabel.Text = m_lTotalConflicts.ToString() + " Media ID Conflicts:";
            }
          }
        }
        catch
        {
        }
      };
      if (InvokeRequired)
      {
        this.Invoke(Invoke);
        return;
      }
      Invoke();
      return;
    } // SetTotalConflicts

    public void SetTotalRequested(long lTotal)
    {
      System.Windows.Forms.MethodInvoker Invoke = delegate ()
      {
        try
        {
          // Changing the total recomputes the percentage right away from the stored complete
          // count, so the two totals can be set in either order.
          m_lTotalRequested = lTotal;

          UpdateProgressBar();
        }
        catch
        {
        }
      };
      if (InvokeRequired)
      {
        this.Invoke(Invoke);
        return;
      }
      Invoke();
      return;
    } // SetTotalRequested

    public void SetTotalComplete(long lTotal)
    {
      System.Windows.Forms.MethodInvoker Invoke = delegate ()
      {
        try
        {
          m_lTotalComplete = lTotal;

          UpdateProgressBar();
        }
        catch
        {
        }
      };
      if (InvokeRequired)
      {
        this.Invoke(Invoke);
        return;
      }
      Invoke();
      return;
    } // SetTotalComplete

    public void SetSplitterBarVisible(int iMaxPages)
    {
      System.Windows.Forms.MethodInvoker Invoke = delegate ()
      {
        try
        {
          if ((m_ctrlSplitterProgress != null) && (!m_ctrlSplitterProgress.IsDisposed))
          {
            // A second bar only helps when there is more than one page. For 5 pages the range is 0
            // to 5 starting at 0; for 0 or 1 page the bar is reset to 0 to 1 and hidden.
            if (iMaxPages > 1)
            {
              m_ctrlSplitterProgress.Minimum = 0;
              m_ctrlSplitterProgress.Maximum = iMaxPages;
              m_ctrlSplitterProgress.Value = 0;
              m_ctrlSplitterProgress.Visible = true;
            }
            else
            {
              m_ctrlSplitterProgress.Minimum = 0;
              m_ctrlSplitterProgress.Maximum = 1;
              m_ctrlSplitterProgress.Value = 0;
              m_ctrlSplitterProgress.Visible = false;
            }
          }
        }
        catch
        {
        }
      };
      if (InvokeRequired)
      {
        this.Invoke(Invoke);
        return;
      }
      Invoke();
      return;
    } // SetSplitterBarVisible

    public void SetSplitterCompleted(int iCompleted)
    {
      System.Windows.Forms.MethodInvoker Invoke = delegate ()
      {
        try
        {
          // Values are ignored while the bar is hidden, so page updates for single-page items do
          // nothing.
          if ((m_ctrlSplitterProgress != null) && (!m_ctrlSplitterProgress.IsDisposed) &&
              (m_ctrlSplitterProgress.Visible))
          {
            m_ctrlSplitterProgress.Value = iCompleted;
          }
        }
        catch
        {
        }
      };
      if (InvokeRequired)
      {
        this.Invoke(Invoke);
        return;
      }
      Invoke();
      return;
    } // SetSplitterCompleted

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);
    } // Dispose

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    protected virtual void InitializeComponent()
    {
      Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
      Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFRegisterStatus));
      this.m_ctrlSplitterProgress = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
      this.m_ctrlSaveErrors = new System.Windows.Forms.Button();
      this.m_ctrlProgressBarLabel = new System.Windows.Forms.Label();
      this.m_ctrlStatusLabel = new System.Windows.Forms.Label();
      this.m_ctrlIDConflictsLabel = new System.Windows.Forms.Label();
      this.m_ctrlIDConflicts = new RENLAREL.OblaRo.Controls.COCSysMessageCtrl();
      this.m_ctrlRegisterProgress = new Infragistics.Win.UltraWinProgressBar.UltraProgressBar();
      this.m_ctrlErrorsLabel = new System.Windows.Forms.Label();
      this.m_ctrlStatus = new System.Windows.Forms.Label();
      this.m_ctrlErrorMessages = new RENLAREL.OblaRo.Controls.COCSysMessageCtrl();
      this.m_ctrlClose = new System.Windows.Forms.Button();
      this.SuspendLayout();

      this.m_ctrlSplitterProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      appearance2.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
      this.m_ctrlSplitterProgress.FillAppearance = appearance2;
      this.m_ctrlSplitterProgress.Location = new System.Drawing.Point(6, 380);
      this.m_ctrlSplitterProgress.Name = "m_ctrlSplitterProgress";
      this.m_ctrlSplitterProgress.PercentFormat = "";
      this.m_ctrlSplitterProgress.Size = new System.Drawing.Size(505, 10);
      this.m_ctrlSplitterProgress.TabIndex = 33;
      this.m_ctrlSplitterProgress.Text = "[Formatted]";
      this.m_ctrlSplitterProgress.TextVisible = false;
      this.m_ctrlSplitterProgress.Visible = false;
      // 
      // m_ctrlSaveErrors
      // 
      this.m_ctrlSaveErrors.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ctrlSaveErrors.DialogResult = System.Windows.Forms.DialogResult.None;
      this.m_ctrlSaveErrors.Enabled = false;
      this.m_ctrlSaveErrors.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.m_ctrlSaveErrors.Location = new System.Drawing.Point(324, 403);
      this.m_ctrlSaveErrors.Name = "m_ctrlSaveErrors";
      this.m_ctrlSaveErrors.Size = new System.Drawing.Size(89, 23);
      this.m_ctrlSaveErrors.TabIndex = 32;
      this.m_ctrlSaveErrors.Text = "&Save Errors";
      this.m_ctrlSaveErrors.Click += new System.EventHandler(this.OnClickSaveErrors);
      // 
      // m_ctrlProgressBarLabel
      // 
      this.m_ctrlProgressBarLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ctrlProgressBarLabel.Location = new System.Drawing.Point(6, 331);
      this.m_ctrlProgressBarLabel.Name = "m_ctrlProgressBarLabel";
      this.m_ctrlProgressBarLabel.Size = new System.Drawing.Size(225, 22);
      this.m_ctrlProgressBarLabel.TabIndex = 31;
      this.m_ctrlProgressBarLabel.Text = "Progress:";
      this.m_ctrlProgressBarLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.m_ctrlProgressBarLabel.UseMnemonic = false;
      // 
      // m_ctrlStatusLabel
      // 
      this.m_ctrlStatusLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ctrlStatusLabel.Location = new System.Drawing.Point(6, 17);
      this.m_ctrlStatusLabel.Name = "m_ctrlStatusLabel";
      this.m_ctrlStatusLabel.Size = new System.Drawing.Size(505, 12);
      this.m_ctrlStatusLabel.TabIndex = 30;
      this.m_ctrlStatusLabel.Text = "Status:";
      this.m_ctrlStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.m_ctrlStatusLabel.UseMnemonic = false;
      // 
      // m_ctrlIDConflictsLabel
      // 
      this.m_ctrlIDConflictsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ctrlIDConflictsLabel.Location = new System.Drawing.Point(6, 221);
      this.m_ctrlIDConflictsLabel.Name = "m_ctrlIDConflictsLabel";
      this.m_ctrlIDConflictsLabel.Size = new System.Drawing.Size(225, 22);
      this.m_ctrlIDConflictsLabel.TabIndex = 29;
      this.m_ctrlIDConflictsLabel.Text = "Media ID Conflicts:";
      this.m_ctrlIDConflictsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.m_ctrlIDConflictsLabel.UseMnemonic = false;
      // 
      // m_ctrlIDConflicts
      // 
      this.m_ctrlIDConflicts.AddTop = false;
      this.m_ctrlIDConflicts.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ctrlIDConflicts.ClearOnDblClick = false;
      this.m_ctrlIDConflicts.Format = RENLAREL.OblaRo.Controls.EOCSysMessageCtrlFormats.PlainText;
      this.m_ctrlIDConflicts.Location = new System.Drawing.Point(9, 246);
      this.m_ctrlIDConflicts.MaxRows = 0;
      this.m_ctrlIDConflicts.Name = "m_ctrlIDConflicts";
      this.m_ctrlIDConflicts.SelectedIndex = -1;
      this.m_ctrlIDConflicts.ShowHeaders = true;
      this.m_ctrlIDConflicts.ShowImage = false;
      this.m_ctrlIDConflicts.Size = new System.Drawing.Size(502, 80);
      this.m_ctrlIDConflicts.TabIndex = 28;
      // 
      // m_ctrlRegisterProgress
      // 
      this.m_ctrlRegisterProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      appearance3.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
      this.m_ctrlRegisterProgress.FillAppearance = appearance3;
      this.m_ctrlRegisterProgress.Location = new System.Drawing.Point(6, 356);
      this.m_ctrlRegisterProgress.Name = "m_ctrlRegisterProgress";
      this.m_ctrlRegisterProgress.Size = new System.Drawing.Size(505, 20);
      this.m_ctrlRegisterProgress.TabIndex = 27;
      this.m_ctrlRegisterProgress.Text = "[Formatted]";
      // 
      // m_ctrlErrorsLabel
      // 
      this.m_ctrlErrorsLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ctrlErrorsLabel.Location = new System.Drawing.Point(6, 87);
      this.m_ctrlErrorsLabel.Name = "m_ctrlErrorsLabel";
      this.m_ctrlErrorsLabel.Size = new System.Drawing.Size(505, 12);
      this.m_ctrlErrorsLabel.TabIndex = 26;
      this.m_ctrlErrorsLabel.Text = "Errors:";
      this.m_ctrlErrorsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.m_ctrlErrorsLabel.UseMnemonic = false;
      // 
      // m_ctrlStatus
      // 
      this.m_ctrlStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
        | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ctrlStatus.Location = new System.Drawing.Point(6, 35);
      this.m_ctrlStatus.Name = "m_ctrlStatus";
      this.m_ctrlStatus.Size = new System.Drawing.Size(505, 45);
      this.m_ctrlStatus.TabIndex = 25;
      this.m_ctrlStatus.Text = "Status";
      this.m_ctrlStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.m_ctrlStatus.UseMnemonic = false;
      // 
      // m_ctrlErrorMessages
      // 
      this.m_ctrlErrorMessages.AddTop = false;
      this.m_ctrlErrorMessages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
        | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ctrlErrorMessages.ClearOnDblClick = false;
      this.m_ctrlErrorMessages.Format = RENLAREL.OblaRo.Controls.EOCSysMessageCtrlFormats.PlainText;
      this.m_ctrlErrorMessages.Location = new System.Drawing.Point(9, 102);
      this.m_ctrlErrorMessages.MaxRows = 0;
      this.m_ctrlErrorMessages.Name = "m_ctrlErrorMessages";
      this.m_ctrlErrorMessages.SelectedIndex = -1;
      this.m_ctrlErrorMessages.ShowHeaders = true;
      this.m_ctrlErrorMessages.ShowImage = false;
      this.m_ctrlErrorMessages.Size = new System.Drawing.Size(503, 116);
      this.m_ctrlErrorMessages.TabIndex = 24;
      // 
      // m_ctrlClose
      // 
      this.m_ctrlClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ctrlClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_ctrlClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.m_ctrlClose.Location = new System.Drawing.Point(419, 403);
      this.m_ctrlClose.Name = "m_ctrlClose";
      this.m_ctrlClose.Size = new System.Drawing.Size(89, 23);
      this.m_ctrlClose.TabIndex = 23;
      this.m_ctrlClose.Text = "&Cancel";
      this.m_ctrlClose.Click += new System.EventHandler(this.OnClickClose);
      // 
      // CFRegisterStatus
      // 
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.ClientSize = new System.Drawing.Size(519, 440);
      this.ControlBox = false;
      this.Controls.Add(this.m_ctrlSplitterProgress);
      this.Controls.Add(this.m_ctrlSaveErrors);
      this.Controls.Add(this.m_ctrlProgressBarLabel);
      this.Controls.Add(this.m_ctrlStatusLabel);
      this.Controls.Add(this.m_ctrlIDConflictsLabel);
      this.Controls.Add(this.m_ctrlIDConflicts);
      this.Controls.Add(this.m_ctrlRegisterProgress);
      this.Controls.Add(this.m_ctrlErrorsLabel);
      this.Controls.Add(this.m_ctrlStatus);
      this.Controls.Add(this.m_ctrlErrorMessages);
      this.Controls.Add(this.m_ctrlClose);
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.MinimumSize = new System.Drawing.Size(300, 248);
      this.Name = "CFRegisterStatus";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.ResumeLayout(false);

    } // InitializeComponent

    /// <summary>
    /// Touches the control directly with no Invoke of its own, so it runs on the UI thread only
    /// when reached through the setters' delegates or SetFinished.
    /// </summary>
    public void UpdateProgressBar()
    {
      try
      {
        if ((m_ctrlRegisterProgress != null) && (!m_ctrlRegisterProgress.IsDisposed))
        {
          if (m_lTotalRequested > 0)
          {
            // Integer percentage with the fraction truncated, for example 7 of 30 gives 700 / 30 =
            // 23. The multiply is done in long before the cast to int.
            m_ctrlRegisterProgress.Value = (int)((m_lTotalComplete * 100) / m_lTotalRequested);
          }
          else
          {
            // A requested total of zero or below shows 0% and avoids dividing by zero.
            m_ctrlRegisterProgress.Value = 0;
          }
        }
      }
      catch
      {
      }
    } // UpdateProgressBar

    /////////////////////////////////////////////////////////////////////////////
    // Private:
    /////////////////////////////////////////////////////////////////////////////

    private void Initialize()
    {
      m_ctrlErrorMessages.Columns.Add(m_colMessage);
      // Rebuild runs after the columns are added so each list picks up its column layout: one
      // message column for errors, requested and assigned IDs for conflicts.
      m_ctrlErrorMessages.Rebuild();
      m_ctrlIDConflicts.Columns.Add(m_colRequestedID);
      m_ctrlIDConflicts.Columns.Add(m_colAssignedID);
      m_ctrlIDConflicts.Rebuild();
    
      m_sysTimer.Interval = 500;
      m_sysTimer.AutoReset = true;
      m_sysTimer.Enabled = false;
      m_sysTimer.Elapsed += new System.Timers.ElapsedEventHandler(OnCloseTimer);
    } // Initialize

    /// <summary>
    /// Ends the dialog with OK when the run finished and Cancel otherwise. SetFinished and
    /// OnClickClose call it directly with null arguments, and the timer's Elapsed event is wired to
    /// it as well.
    /// </summary>
    private void OnCloseTimer(object source, System.Timers.ElapsedEventArgs e)
    {
      m_sysTimer.Enabled = false;

      if (m_bFinished)
      {
        DialogResult = DialogResult.OK;
      }
      else
      {
        DialogResult = DialogResult.Cancel;
      }
      Close();
    } // OnCloseTimer

    private void OnClickClose(object sender, System.EventArgs e)
    {
      OnCloseTimer(null, null);
    } // OnClickClose

    private void OnClickSaveErrors(object sender, System.EventArgs e)
    {
      string strPath = "";

      // Does nothing unless the error list exists, is not disposed and has at least one row.
      if (m_ctrlErrorMessages == null)
      {
        return;
      }
      if (m_ctrlErrorMessages.IsDisposed)
      {
        return;
      }
      if (m_ctrlErrorMessages.Count == 0)
      {
        return;
      }
      // A fixed relative file name, so the file lands in the process's current working directory
      // and any earlier file of that name is written over by the same call.
      strPath = "_oblaro_registration_errors.txt";

      //  Save the errors.
      m_ctrlErrorMessages.Save(strPath, true, true);
    } // OnClickSaveErrors
  } // CFRegisterStatus
}
