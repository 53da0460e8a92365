/*
 * CFReorder: lets the user move the items of a list up and down to set their order. The case tree
 * opens it to order the depositions a presentation references (GroupByDeposition). With
 * ReorderCollection set, OK writes the new order back into the Original list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace RENLAREL.OblaRo.Boxes
{
	public class CFReorder : CFOCBase
	{
		private Label		m_ctrlMessage;
		private ListBox		m_ctrlItems;
		private Button		m_ctrlUp;
		private Button		m_ctrlDown;
		private Button		m_ctrlOK;
		private Button		m_ctrlCancel;

		/// <summary>
		/// The list that OnLoad copies into the list box. The caller keeps ownership of it, and OK
		/// clears and refills it only when m_bReorderCollection is set.
		/// </summary>
		private IList		m_aOriginal = null;
		private bool		m_bReorderCollection = false;

		public CFReorder()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			m_ctrlMessage = new Label();
			m_ctrlItems = new ListBox();
			m_ctrlUp = new Button();
			m_ctrlDown = new Button();
			m_ctrlOK = new Button();
			m_ctrlCancel = new Button();
			SuspendLayout();

			m_ctrlMessage.Location = new Point(12, 9);
			m_ctrlMessage.Size = new Size(360, 32);
			m_ctrlMessage.Name = "m_ctrlMessage";

			m_ctrlItems.Location = new Point(12, 46);
			m_ctrlItems.Size = new Size(276, 160);
			m_ctrlItems.Name = "m_ctrlItems";

			m_ctrlUp.Location = new Point(296, 46);
			m_ctrlUp.Size = new Size(76, 24);
			m_ctrlUp.Text = "Move &Up";
			m_ctrlUp.Name = "m_ctrlUp";
			m_ctrlUp.Click += new EventHandler(OnUp);

			m_ctrlDown.Location = new Point(296, 76);
			m_ctrlDown.Size = new Size(76, 24);
			m_ctrlDown.Text = "Move &Down";
			m_ctrlDown.Name = "m_ctrlDown";
			m_ctrlDown.Click += new EventHandler(OnDown);

			m_ctrlOK.Location = new Point(216, 216);
			m_ctrlOK.Size = new Size(76, 24);
			m_ctrlOK.Text = "OK";
			m_ctrlOK.Name = "m_ctrlOK";
			m_ctrlOK.Click += new EventHandler(OnOK);

			m_ctrlCancel.Location = new Point(296, 216);
			m_ctrlCancel.Size = new Size(76, 24);
			m_ctrlCancel.Text = "Cancel";
			m_ctrlCancel.Name = "m_ctrlCancel";
			m_ctrlCancel.DialogResult = DialogResult.Cancel;

			AcceptButton = m_ctrlOK;
			CancelButton = m_ctrlCancel;
			ClientSize = new Size(384, 252);
			Controls.Add(m_ctrlMessage);
			Controls.Add(m_ctrlItems);
			Controls.Add(m_ctrlUp);
			Controls.Add(m_ctrlDown);
			Controls.Add(m_ctrlOK);
			Controls.Add(m_ctrlCancel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Name = "CFReorder";
			ResumeLayout(false);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);

			// The box is cleared and refilled on each load, so Original must be set before the
			// dialog is shown and a second showing will not duplicate entries.
			m_ctrlItems.Items.Clear();
			if (m_aOriginal != null)
			{
				// Each element is wrapped in a CItem, so CCxCaseRecords show their DisplayText
				// while the original object stays reachable through Value.
				foreach (object O in m_aOriginal)
					m_ctrlItems.Items.Add(new CItem(O));
			}
			if (m_ctrlItems.Items.Count > 0)
				m_ctrlItems.SelectedIndex = 0;
		}

		private void Move(int iOffset)
		{
			int iIndex = m_ctrlItems.SelectedIndex;
			int iNew = iIndex + iOffset;
			object item;

			// Nothing moves with no selection or past either end. For example, index 0 with offset
			// -1 gives -1 and returns.
			if (iIndex < 0 || iNew < 0 || iNew >= m_ctrlItems.Items.Count)
				return;

			item = m_ctrlItems.Items[iIndex];
			// Removing and then inserting moves one step. For A,B,C, moving C up removes index 2
			// to give A,B and inserts at 1 to give A,C,B.
			m_ctrlItems.Items.RemoveAt(iIndex);
			m_ctrlItems.Items.Insert(iNew, item);
			// Reselecting the item lets repeated clicks keep moving the same item.
			m_ctrlItems.SelectedIndex = iNew;
		}

		private void OnUp(object sender, EventArgs e)
		{
			Move(-1);
		}

		private void OnDown(object sender, EventArgs e)
		{
			Move(1);
		}

		private void OnOK(object sender, EventArgs e)
		{
			if (m_bReorderCollection && m_aOriginal != null)
			{
				// The same objects are put back in the order shown in the box.
				m_aOriginal.Clear();
				foreach (CItem item in m_ctrlItems.Items)
					m_aOriginal.Add(item.Value);
			}
			// Setting DialogResult closes the modal dialog. Cancel closes through its own
			// DialogResult and leaves the list untouched.
			DialogResult = DialogResult.OK;
		}

		/// <summary>The list to order; record groups show their DisplayText.</summary>
		public IList Original
		{
			get { return m_aOriginal; }
			set { m_aOriginal = value; }
		}

		/// <summary>The items in the order the user set.</summary>
		public ArrayList Ordered
		{
			get
			{
				ArrayList aOrdered = new ArrayList();
				foreach (CItem item in m_ctrlItems.Items)
					aOrdered.Add(item.Value);
				return aOrdered;
			}
		}

		public string Message
		{
			get { return m_ctrlMessage.Text; }
			set { m_ctrlMessage.Text = value; }
		}

		public string Caption
		{
			get { return Text; }
			set { Text = value; }
		}

		/// <summary>When set, OK reorders the Original list itself.</summary>
		public bool ReorderCollection
		{
			get { return m_bReorderCollection; }
			set { m_bReorderCollection = value; }
		}

		private class CItem
		{
			public readonly object Value;

			public CItem(object O)
			{
				Value = O;
			}

			public override string ToString()
			{
				if (Value is RENLAREL.OblaRo.Database.CCxCaseRecords)
					return ((RENLAREL.OblaRo.Database.CCxCaseRecords)Value).DisplayText;
				return Value.ToString();
			}
		}
	}
}
