/*
 * The page scrubber options kept in the application settings (group "Scrubber"): how a page is
 * deskewed (fill colour, fill the exposed edges, treat as text, reduce colours), which edges hole
 * punches are removed from, the rotation step, and whether only the first page is scrubbed.
 */
using System;
using System.Drawing;

using RENLAREL.OblaRo.CSLib.Xml;

namespace RENLAREL.OblaRo.CSLib
{
	public class COCScrubberSettings
	{
		/// <summary>
		/// Load and Save select this group before they touch any key, so every key below is read
		/// and written inside it.
		/// </summary>
		private const string OCXML_GROUP_NAME = "Scrubber";
		private const string OCXML_KEY_DESKEW_FILL_COLOR = "DeskewFillColor";
		private const string OCXML_KEY_DESKEW_FILL_EXPOSED = "DeskewFillExposed";
		private const string OCXML_KEY_DESKEW_AS_TEXT = "DeskewAsText";
		private const string OCXML_KEY_DESKEW_REDUCE_COLORS = "DeskewReduceColors";
		private const string OCXML_KEY_HOLE_PUNCH_LEFT = "HolePunchLeft";
		private const string OCXML_KEY_HOLE_PUNCH_RIGHT = "HolePunchRight";
		private const string OCXML_KEY_HOLE_PUNCH_TOP = "HolePunchTop";
		private const string OCXML_KEY_HOLE_PUNCH_BOTTOM = "HolePunchBottom";
		private const string OCXML_KEY_HOLE_PUNCH_REDUCE_COLORS = "HolePunchReduceColors";
		private const string OCXML_KEY_PAGE_ROTATION = "PageRotation";
		private const string OCXML_KEY_FIRST_PAGE_ONLY = "FirstPageOnly";

		/// <summary>
		/// These starting values are white fill, exposed edges filled, left-edge hole punch removal
		/// only, a 90 degree rotation step and every page scrubbed. Load passes each field's
		/// current value to its read as the default, so these starting values, or values from an
		/// earlier load, are what the read is given when a key is absent.
		/// </summary>
		private Color m_deskewFillColor = Color.White;
		private bool m_bDeskewFillExposed = true;
		private bool m_bDeskewAsText = false;
		private bool m_bDeskewReduceColors = false;
		private bool m_bHolePunchLeft = true;
		private bool m_bHolePunchRight = false;
		private bool m_bHolePunchTop = false;
		private bool m_bHolePunchBottom = false;
		private bool m_bHolePunchReduceColors = false;
		private double m_dPageRotation = 90.0;
		private bool m_bFirstPageOnly = false;

		public COCScrubberSettings()
		{
		}

		/// <summary>
		/// If the group cannot be selected, Load returns before any read, and every field keeps the
		/// value it already had.
		/// </summary>
		public void Load(COCXmlSettings xmlSettings)
		{
			if (!xmlSettings.SetGroup(OCXML_GROUP_NAME)) return;

			// The fill colour goes through the colour reader, and all of the flags go through the
			// boolean reader.
			m_deskewFillColor = xmlSettings.ReadSysColor(OCXML_KEY_DESKEW_FILL_COLOR, m_deskewFillColor);
			m_bDeskewFillExposed = xmlSettings.ReadBool(OCXML_KEY_DESKEW_FILL_EXPOSED, m_bDeskewFillExposed);
			m_bDeskewAsText = xmlSettings.ReadBool(OCXML_KEY_DESKEW_AS_TEXT, m_bDeskewAsText);
			m_bDeskewReduceColors = xmlSettings.ReadBool(OCXML_KEY_DESKEW_REDUCE_COLORS, m_bDeskewReduceColors);
			m_bHolePunchLeft = xmlSettings.ReadBool(OCXML_KEY_HOLE_PUNCH_LEFT, m_bHolePunchLeft);
			m_bHolePunchRight = xmlSettings.ReadBool(OCXML_KEY_HOLE_PUNCH_RIGHT, m_bHolePunchRight);
			m_bHolePunchTop = xmlSettings.ReadBool(OCXML_KEY_HOLE_PUNCH_TOP, m_bHolePunchTop);
			m_bHolePunchBottom = xmlSettings.ReadBool(OCXML_KEY_HOLE_PUNCH_BOTTOM, m_bHolePunchBottom);
			m_bHolePunchReduceColors = xmlSettings.ReadBool(OCXML_KEY_HOLE_PUNCH_REDUCE_COLORS, m_bHolePunchReduceColors);
			// The rotation step is the only value read as a double; a fractional step such as 45.5
			// is kept as it is.
			m_dPageRotation = xmlSettings.ReadDouble(OCXML_KEY_PAGE_ROTATION, m_dPageRotation);
			m_bFirstPageOnly = xmlSettings.ReadBool(OCXML_KEY_FIRST_PAGE_ONLY, m_bFirstPageOnly);
		}

		/// <summary>
		/// Save writes the same eleven keys in the same order as Load reads them, and it writes
		/// nothing if the group cannot be selected.
		/// </summary>
		public void Save(COCXmlSettings xmlSettings)
		{
			if (!xmlSettings.SetGroup(OCXML_GROUP_NAME)) return;

			xmlSettings.WriteSysColor(OCXML_KEY_DESKEW_FILL_COLOR, m_deskewFillColor);
			xmlSettings.WriteBool(OCXML_KEY_DESKEW_FILL_EXPOSED, m_bDeskewFillExposed);
			xmlSettings.WriteBool(OCXML_KEY_DESKEW_AS_TEXT, m_bDeskewAsText);
			xmlSettings.WriteBool(OCXML_KEY_DESKEW_REDUCE_COLORS, m_bDeskewReduceColors);
			xmlSettings.WriteBool(OCXML_KEY_HOLE_PUNCH_LEFT, m_bHolePunchLeft);
			xmlSettings.WriteBool(OCXML_KEY_HOLE_PUNCH_RIGHT, m_bHolePunchRight);
			xmlSettings.WriteBool(OCXML_KEY_HOLE_PUNCH_TOP, m_bHolePunchTop);
			xmlSettings.WriteBool(OCXML_KEY_HOLE_PUNCH_BOTTOM, m_bHolePunchBottom);
			xmlSettings.WriteBool(OCXML_KEY_HOLE_PUNCH_REDUCE_COLORS, m_bHolePunchReduceColors);
			// The rotation goes through the general Write overload, the only key without a typed
			// writer; Load reads it back with ReadDouble.
			xmlSettings.Write(OCXML_KEY_PAGE_ROTATION, m_dPageRotation);
			xmlSettings.WriteBool(OCXML_KEY_FIRST_PAGE_ONLY, m_bFirstPageOnly);
		}

		/// <summary>
		/// Every option here is read-only except PageRotation, so the other options change only
		/// when Load reads them from the settings.
		/// </summary>
		public Color DeskewFillColor { get { return m_deskewFillColor; } }
		public bool DeskewFillExposed { get { return m_bDeskewFillExposed; } }
		public bool DeskewAsText { get { return m_bDeskewAsText; } }
		public bool DeskewReduceColors { get { return m_bDeskewReduceColors; } }
		public bool HolePunchLeft { get { return m_bHolePunchLeft; } }
		public bool HolePunchRight { get { return m_bHolePunchRight; } }
		public bool HolePunchTop { get { return m_bHolePunchTop; } }
		public bool HolePunchBottom { get { return m_bHolePunchBottom; } }
		public bool HolePunchReduceColors { get { return m_bHolePunchReduceColors; } }
		/// <summary>
		/// PageRotation alone has a setter. A value set here lasts until the next Load replaces it,
		/// and it is the value the next Save writes.
		/// </summary>
		public double PageRotation { get { return m_dPageRotation; } set { m_dPageRotation = value; } }
		public bool FirstPageOnly { get { return m_bFirstPageOnly; } }
	}
}
