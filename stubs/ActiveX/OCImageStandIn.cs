/*
 * Stand-in for the image viewer ActiveX control (OCImage, QualeLia._DOCImage), which Mono cannot
 * host. AxOCImage holds it as its control. It is a plain WinForms control that sits over the
 * wrapper in the wrapper's parent and follows its bounds. It loads the image file (tif, bmp, png,
 * jpg, gif; the first page of a pdf through the rasterizer stand-in) with System.Drawing and draws
 * it; zooms (fit height, fit width, dragged rectangle), pans (drag, page up/down), rotates (90
 * degree steps and free angles, also by dragging) and saves it. Annotations (highlight, redact,
 * drawing tools, text) and callouts are kept as state in image coordinates, drawn over the image,
 * counted, selected and deleted, and kept in a treatment file of its own plain text format.
 * Deskew hands the measuring of the skew on to Debian's ImageMagick (convert -deskew) and turns
 * the image back by that angle, the exposed corners in the fill colour; hole-punch removal needs
 * the imaging engine and reports failure. Events reach the wrapper through its
 * AxOCImageEventMulticaster.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AxQualeLia;
using RENLAREL.OblaRo.Common;

namespace QualeLia
{
	public class OCImageStandIn : Control, _DOCImage
	{
		private const short ERROR_FAILED = 1;

		private class CAnnotation
		{
			public EOCImagePropActions Kind;
			public EOCImagePropAnnTools Tool;
			public Color Color;
			public int Thickness;
			public List<PointF> Points = new List<PointF>();
			public string Text = "";
			public bool Selected;

			public RectangleF Bounds
			{
				get
				{
					float l = Points.Min(p => p.X), t = Points.Min(p => p.Y);
					return new RectangleF(l, t, Points.Max(p => p.X) - l, Points.Max(p => p.Y) - t);
				}
			}
		}

		private AxOCImage m_wrapper;
		private AxOCImageEventMulticaster m_events;
		private Bitmap m_image;
		private string m_strSourceFile = "";
		private float m_fScale = 1f;
		private PointF m_ptOrigin;
		private List<CAnnotation> m_annotations = new List<CAnnotation>();
		private List<RectangleF> m_callouts = new List<RectangleF>();
		private bool m_bShowCallouts = true;
		private Point m_ptDown;
		private Point m_ptLast;
		private bool m_bMouseDown;
		private CAnnotation m_drawing;
		private TextBox m_textBox;
		private PointF m_ptText;

		public OCImageStandIn(AxOCImage wrapper)
		{
			m_wrapper = wrapper;
			m_events = new AxOCImageEventMulticaster(wrapper);
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			FitToWindow = 1;
			MaxZoomFactor = 8;
			PanPercent = 10;
			AnnToolThickness = 2;
			AnnFontName = "Arial";
			AnnFontSize = 12;
			AnnToolColor = (uint)ColorTranslator.ToOle(Color.Red);
			HighlightColor = (uint)ColorTranslator.ToOle(Color.Yellow);
			RedactColor = (uint)ColorTranslator.ToOle(Color.Black);
			CalloutColor = (uint)ColorTranslator.ToOle(Color.Red);
			CalloutFrameColor = (uint)ColorTranslator.ToOle(Color.Blue);
			CalloutFrameThickness = 2;
			SmallRotation = 1f;
			LargeRotation = 5f;
			m_wrapper.ParentChanged += delegate { FollowWrapper(); };
			m_wrapper.LocationChanged += delegate { FollowWrapper(); };
			m_wrapper.SizeChanged += delegate { FollowWrapper(); };
		}

		// Sits in the wrapper's parent, just above the wrapper, over the wrapper's bounds.
		private void FollowWrapper()
		{
			if (Parent != m_wrapper.Parent)
			{
				if (Parent != null)
					Parent.Controls.Remove(this);
				if (m_wrapper.Parent != null)
				{
					m_wrapper.Parent.Controls.Add(this);
					m_wrapper.Parent.Controls.SetChildIndex(this, m_wrapper.Parent.Controls.GetChildIndex(m_wrapper));
				}
			}
			Bounds = m_wrapper.Bounds;
			FitImage(m_image != null && FitToWindow != 0 ? 0 : -1);
		}

		#region Loading and saving
		public short LoadFile(string lpszFilename, short sPane)
		{
			Unload();
			if (string.IsNullOrEmpty(lpszFilename))
				return 0;
			if ((m_image = ReadImage(lpszFilename)) == null)
				return ERROR_FAILED;
			m_strSourceFile = lpszFilename;
			FitImage(0);
			return 0;
		}

		private void Unload()
		{
			if (m_image != null)
				m_image.Dispose();
			m_image = null;
			m_strSourceFile = "";
			m_annotations.Clear();
			m_callouts.Clear();
			Invalidate();
		}

		// Reads into a copy so the file is not held open and can be renamed and overwritten.
		private Bitmap ReadImage(string strFile)
		{
			try
			{
				if (string.Compare(Path.GetExtension(strFile), ".pdf", true) == 0)
				{
					using (ceTe.BelleTor.Rasterizer.InputPdf pdf = new ceTe.BelleTor.Rasterizer.InputPdf(strFile))
					using (ceTe.BelleTor.Rasterizer.PdfRasterizer rasterizer = new ceTe.BelleTor.Rasterizer.PdfRasterizer(pdf))
					{
						ceTe.BelleTor.Rasterizer.DpiImageSize size = new ceTe.BelleTor.Rasterizer.DpiImageSize();
						size.HorizontalDpi = PDFXResolution > 0 ? PDFXResolution : 150;
						size.VerticalDpi = PDFYResolution > 0 ? PDFYResolution : 150;
						return rasterizer.Pages[0].DrawToBitmap(ceTe.BelleTor.Rasterizer.BitmapColorFormat.Rgba, size);
					}
				}
				using (Image source = Image.FromStream(new MemoryStream(File.ReadAllBytes(strFile))))
				{
					return new Bitmap(source);
				}
			}
			catch (Exception ex)
			{
				m_events.VelneTecError("OCImage", "LoadFile", 1, ex.Message);
				return null;
			}
		}

		public sbyte IsLoaded(short sPane)
		{
			return (sbyte)(m_image != null ? 1 : 0);
		}

		public short Save(string lpszFilename, short sPane)
		{
			ImageFormat format;
			if (m_image == null)
				return ERROR_FAILED;
			switch (Path.GetExtension(lpszFilename).ToLower())
			{
				case ".tif": case ".tiff": format = ImageFormat.Tiff; break;
				case ".bmp": format = ImageFormat.Bmp; break;
				case ".jpg": case ".jpeg": format = ImageFormat.Jpeg; break;
				case ".gif": format = ImageFormat.Gif; break;
				case ".png": format = ImageFormat.Png; break;
				default: return ERROR_FAILED;
			}
			try
			{
				using (FileStream stream = File.Create(lpszFilename))
					m_image.Save(stream, format);
				return 0;
			}
			catch (Exception ex)
			{
				m_events.VelneTecError("OCImage", "Save", 1, ex.Message);
				return ERROR_FAILED;
			}
		}

		// Treatment file: one record a line, tab separated: SOURCE, ANN and CALLOUT records.
		public short SaveTreatment(string lpszFilename, short sPane)
		{
			if (m_image == null)
				return ERROR_FAILED;
			try
			{
				List<string> lines = new List<string>();
				lines.Add("SOURCE\t" + m_strSourceFile);
				foreach (CAnnotation ann in m_annotations)
					lines.Add(string.Join("\t", "ANN", (int)ann.Kind, (int)ann.Tool, ann.Color.ToArgb(), ann.Thickness,
						string.Join(";", ann.Points.Select(p => Invariant("{0},{1}", p.X, p.Y))), ann.Text.Replace('\t', ' ').Replace('\n', ' ')));
				foreach (RectangleF rc in m_callouts)
					lines.Add("CALLOUT\t" + Invariant("{0},{1},{2},{3}", rc.X, rc.Y, rc.Width, rc.Height));
				File.WriteAllLines(lpszFilename, lines.ToArray());
				return 0;
			}
			catch (Exception ex)
			{
				m_events.VelneTecError("OCImage", "SaveTreatment", 1, ex.Message);
				return ERROR_FAILED;
			}
		}

		public short LoadTreatment(string lpszFilename, sbyte bCallouts, short sPane, string lpszSourceFile)
		{
			string[] lines;
			try
			{
				lines = File.ReadAllLines(lpszFilename);
			}
			catch (Exception ex)
			{
				m_events.VelneTecError("OCImage", "LoadTreatment", 1, ex.Message);
				return ERROR_FAILED;
			}
			string strSource = string.IsNullOrEmpty(lpszSourceFile) ? lines.Where(l => l.StartsWith("SOURCE\t")).Select(l => l.Substring(7)).FirstOrDefault() : lpszSourceFile;
			if (LoadFile(strSource, sPane) != 0 || m_image == null)
				return ERROR_FAILED;
			foreach (string[] f in lines.Select(l => l.Split('\t')))
			{
				if (f[0] == "ANN" && f.Length >= 7)
				{
					CAnnotation ann = new CAnnotation();
					ann.Kind = (EOCImagePropActions)int.Parse(f[1]);
					ann.Tool = (EOCImagePropAnnTools)int.Parse(f[2]);
					ann.Color = Color.FromArgb(int.Parse(f[3]));
					ann.Thickness = int.Parse(f[4]);
					ann.Points = f[5].Split(';').Select(p => p.Split(',')).Select(p => new PointF(ParseF(p[0]), ParseF(p[1]))).ToList();
					ann.Text = f[6];
					m_annotations.Add(ann);
				}
				else if (f[0] == "CALLOUT" && f.Length >= 2)
				{
					float[] v = f[1].Split(',').Select(ParseF).ToArray();
					m_callouts.Add(new RectangleF(v[0], v[1], v[2], v[3]));
				}
			}
			m_bShowCallouts = bCallouts != 0;
			Invalidate();
			return 0;
		}

		private static string Invariant(string format, params object[] args)
		{
			return string.Format(CultureInfo.InvariantCulture, format, args);
		}

		private static float ParseF(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}
		#endregion

		#region Zoom, pan and rotate
		// eMode: 0 whole image, 1 full height, 2 full width; -1 keeps the scale and only clamps.
		private void FitImage(int eMode)
		{
			if (m_image != null && ClientSize.Width > 0 && ClientSize.Height > 0)
			{
				float fHeight = (float)ClientSize.Height / m_image.Height;
				float fWidth = (float)ClientSize.Width / m_image.Width;
				if (eMode == 0)
					m_fScale = Math.Min(fHeight, fWidth);
				else if (eMode == 1)
					m_fScale = fHeight;
				else if (eMode == 2)
					m_fScale = fWidth;
				if (eMode >= 0)
					m_ptOrigin = new PointF((ClientSize.Width - m_image.Width * m_fScale) / 2, eMode == 2 ? 0 : (ClientSize.Height - m_image.Height * m_fScale) / 2);
				ClampOrigin();
			}
			Invalidate();
		}

		// An image larger than the view may not leave a gap at its edges; a smaller one is centred.
		private void ClampOrigin()
		{
			float w = m_image.Width * m_fScale, h = m_image.Height * m_fScale;
			float x = w <= ClientSize.Width ? (ClientSize.Width - w) / 2 : Math.Min(0, Math.Max(ClientSize.Width - w, m_ptOrigin.X));
			float y = h <= ClientSize.Height ? (ClientSize.Height - h) / 2 : Math.Min(0, Math.Max(ClientSize.Height - h, m_ptOrigin.Y));
			m_ptOrigin = new PointF(x, y);
		}

		private void ZoomTo(Rectangle rcScreen)
		{
			if (m_image == null || rcScreen.Width < 4 || rcScreen.Height < 4)
				return;
			PointF center = ToImage(new PointF(rcScreen.X + rcScreen.Width / 2f, rcScreen.Y + rcScreen.Height / 2f));
			float fScale = m_fScale * Math.Min((float)ClientSize.Width / rcScreen.Width, (float)ClientSize.Height / rcScreen.Height);
			m_fScale = MaxZoomFactor > 0 ? Math.Min(fScale, MaxZoomFactor) : fScale;
			m_ptOrigin = new PointF(ClientSize.Width / 2f - center.X * m_fScale, ClientSize.Height / 2f - center.Y * m_fScale);
			FitImage(-1);
		}

		public void ZoomNormal(short sPane) { FitImage(1); }

		public void ZoomFullHeight(short sPane) { FitImage(1); }

		public void ZoomFullWidth(short sPane) { FitImage(2); }

		public float GetZoomFactor(short sPane) { return m_fScale; }

		public sbyte Pan(short sDirection, short sPane)
		{
			if (m_image == null)
				return 0;
			PointF before = m_ptOrigin;
			float fPage = ClientSize.Height;
			m_ptOrigin.Y += (EOCImagePanTypes)sDirection == EOCImagePanTypes.eoOCImagePanTypePageUp ? fPage : -fPage;
			FitImage(-1);
			return (sbyte)(before != m_ptOrigin ? 1 : 0);
		}

		// Positive angles turn clockwise. Annotations and callouts turn with the image.
		public void Rotate(short sPane, double dAngle, int lFlags, uint fillColor)
		{
			if (m_image == null || dAngle == 0)
				return;
			float w = m_image.Width, h = m_image.Height;
			double rad = dAngle * Math.PI / 180;
			float nw = (float)Math.Ceiling(Math.Abs(w * Math.Cos(rad)) + Math.Abs(h * Math.Sin(rad)) - 0.001);
			float nh = (float)Math.Ceiling(Math.Abs(w * Math.Sin(rad)) + Math.Abs(h * Math.Cos(rad)) - 0.001);
			Matrix matrix = new Matrix();
			matrix.Translate(nw / 2, nh / 2);
			matrix.Rotate((float)dAngle);
			matrix.Translate(-w / 2, -h / 2);
			Bitmap rotated;
			if (dAngle % 90 == 0)
			{
				rotated = new Bitmap(m_image);
				int quarter = (((int)(dAngle / 90)) % 4 + 4) % 4;
				rotated.RotateFlip(quarter == 1 ? RotateFlipType.Rotate90FlipNone : quarter == 2 ? RotateFlipType.Rotate180FlipNone : quarter == 3 ? RotateFlipType.Rotate270FlipNone : RotateFlipType.RotateNoneFlipNone);
			}
			else
			{
				rotated = new Bitmap((int)nw, (int)nh, PixelFormat.Format24bppRgb);
				using (Graphics g = Graphics.FromImage(rotated))
				{
					g.Clear(ColorTranslator.FromOle((int)fillColor));
					g.InterpolationMode = InterpolationMode.HighQualityBicubic;
					g.Transform = matrix;
					g.DrawImage(m_image, 0, 0, w, h);
				}
			}
			m_image.Dispose();
			m_image = rotated;
			foreach (CAnnotation ann in m_annotations)
			{
				PointF[] pts = ann.Points.ToArray();
				matrix.TransformPoints(pts);
				ann.Points = pts.ToList();
			}
			for (int i = 0; i < m_callouts.Count; i++)
			{
				RectangleF rc = m_callouts[i];
				PointF[] pts = { rc.Location, new PointF(rc.Right, rc.Bottom) };
				matrix.TransformPoints(pts);
				m_callouts[i] = RectangleF.FromLTRB(Math.Min(pts[0].X, pts[1].X), Math.Min(pts[0].Y, pts[1].Y), Math.Max(pts[0].X, pts[1].X), Math.Max(pts[0].Y, pts[1].Y));
			}
			FitImage(0);
		}

		public void RotateCcw(short sPane, sbyte bRedraw) { Rotate(sPane, -90, 0, RotatorFillColor); }

		public void RotateCw(short sPane, sbyte bRedraw) { Rotate(sPane, 90, 0, RotatorFillColor); }

		public void RotateSmall(short sPane, sbyte bCCW, sbyte bRedraw) { Rotate(sPane, bCCW != 0 ? -SmallRotation : SmallRotation, 1, RotatorFillColor); }

		public void RotateLarge(short sPane, sbyte bCCW, sbyte bRedraw) { Rotate(sPane, bCCW != 0 ? -LargeRotation : LargeRotation, 1, RotatorFillColor); }

		public float GetAspectRatio(short sPane) { return m_image == null ? 0f : (float)m_image.Width / m_image.Height; }

		public float GetSourceRatio(short sPane) { return GetAspectRatio(sPane); }
		#endregion

		#region Annotations and callouts
		public void Redraw() { Invalidate(); }

		public short Erase(short sPane)
		{
			for (int i = m_callouts.Count; i > 0; i--)
				m_events.DestroyCallout(i);
			m_annotations.Clear();
			m_callouts.Clear();
			Invalidate();
			return 0;
		}

		public short ShowCallouts(sbyte bShow, short sPane)
		{
			m_bShowCallouts = bShow != 0;
			Invalidate();
			return 0;
		}

		// Callouts are kept in image coordinates, so they already follow every zoom and size.
		public short RescaleCallouts()
		{
			Invalidate();
			return 0;
		}

		public short GetCalloutCount(short sPane) { return (short)m_callouts.Count; }

		public short GetSelectCount(short sPane) { return (short)m_annotations.Count(a => a.Selected); }

		public short DeleteSelections(short sPane)
		{
			m_annotations.RemoveAll(a => a.Selected);
			Invalidate();
			return 0;
		}

		public short DeleteLastAnn(short sPane)
		{
			if (m_annotations.Count == 0)
				return ERROR_FAILED;
			m_annotations.RemoveAt(m_annotations.Count - 1);
			Invalidate();
			return 0;
		}

		// The colour of the tool the current action draws with.
		public uint GetColor()
		{
			switch ((EOCImagePropActions)Action)
			{
				case EOCImagePropActions.eoOCImageActionHighlight: return HighlightColor;
				case EOCImagePropActions.eoOCImageActionRedact: return RedactColor;
				case EOCImagePropActions.eoOCImageActionCallout: return CalloutColor;
				default: return AnnToolColor;
			}
		}

		public void SetColor(uint lColor)
		{
			switch ((EOCImagePropActions)Action)
			{
				case EOCImagePropActions.eoOCImageActionHighlight: HighlightColor = lColor; break;
				case EOCImagePropActions.eoOCImageActionRedact: RedactColor = lColor; break;
				case EOCImagePropActions.eoOCImageActionCallout: CalloutColor = lColor; break;
				default: AnnToolColor = lColor; break;
			}
		}

		// ImageMagick's convert measures the skew (deskew:angle, in degrees clockwise); turning the
		// image by it straightens it, the exposed corners filled with fillColor.
		public short Deskew(int lFlags, uint fillColor, short sPane)
		{
			string strTemp = Path.Combine(Path.GetTempPath(), "OblaRo_Deskew_" + Guid.NewGuid().ToString("N") + ".png");
			string strAngle = "";
			if (m_image == null)
				return ERROR_FAILED;
			try
			{
				m_image.Save(strTemp, ImageFormat.Png);
				System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("convert", "\"" + strTemp + "\" -deskew 40% -format %[deskew:angle] info:");
				info.UseShellExecute = false;
				info.RedirectStandardOutput = true;
				using (System.Diagnostics.Process convert = System.Diagnostics.Process.Start(info))
				{
					strAngle = convert.StandardOutput.ReadToEnd();
					convert.WaitForExit();
				}
				Rotate(sPane, double.Parse(strAngle.Trim(), CultureInfo.InvariantCulture), lFlags, fillColor);
				return 0;
			}
			catch (Exception ex)
			{
				m_events.VelneTecError("OCImage", "Deskew", 1, ex.Message);
				return ERROR_FAILED;
			}
			finally
			{
				File.Delete(strTemp);
			}
		}

		// Hole-punch removal needs the imaging engine, which is not here.
		public short RemoveHolePunches(short sPane, double dMinDiameterInches, double dMaxDiameterInches, int lFlags) { return ERROR_FAILED; }
		#endregion

		#region Mouse and drawing
		private PointF ToImage(PointF pt) { return new PointF((pt.X - m_ptOrigin.X) / m_fScale, (pt.Y - m_ptOrigin.Y) / m_fScale); }

		private PointF ToScreen(PointF pt) { return new PointF(m_ptOrigin.X + pt.X * m_fScale, m_ptOrigin.Y + pt.Y * m_fScale); }

		private Rectangle DragRect(Point pt) { return Rectangle.FromLTRB(Math.Min(m_ptDown.X, pt.X), Math.Min(m_ptDown.Y, pt.Y), Math.Max(m_ptDown.X, pt.X), Math.Max(m_ptDown.Y, pt.Y)); }

		private float DragAngle { get { return Math.Max(MinRotator != 0 ? MinRotator : -45f, Math.Min(MaxRotator != 0 ? MaxRotator : 45f, (m_ptLast.X - m_ptDown.X) / 4f)); } }

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			Focus();
			if (m_image == null || e.Button != MouseButtons.Left)
				return;
			m_bMouseDown = true;
			m_ptDown = m_ptLast = e.Location;
			EOCImagePropActions eAction = (EOCImagePropActions)Action;
			if (eAction == EOCImagePropActions.eoOCImageActionDragroll)
			{
				m_events.RotatorStateChange(ActivePane, (short)EOCImageRotatorStates.Opened, 0);
				m_events.RotatorStateChange(ActivePane, (short)EOCImageRotatorStates.Active, 0);
			}
			else if (eAction == EOCImagePropActions.eoOCImageActionAnn && (EOCImagePropAnnTools)AnnTool == EOCImagePropAnnTools.Text)
			{
				m_bMouseDown = false;
				OpenTextBox(e.Location);
			}
			else if (eAction == EOCImagePropActions.eoOCImageActionAnn || eAction == EOCImagePropActions.eoOCImageActionHighlight || eAction == EOCImagePropActions.eoOCImageActionRedact)
			{
				m_drawing = new CAnnotation();
				m_drawing.Kind = eAction;
				m_drawing.Tool = (EOCImagePropAnnTools)AnnTool;
				m_drawing.Color = ColorTranslator.FromOle((int)GetColor());
				m_drawing.Thickness = Math.Max(1, (int)AnnToolThickness);
				m_drawing.Points.Add(ToImage(e.Location));
				m_drawing.Points.Add(ToImage(e.Location));
			}
			else if (eAction == EOCImagePropActions.eoOCImageActionTool4)
			{
				PointF pt = ToImage(e.Location);
				float tolerance = 4 / m_fScale;
				CAnnotation hit = m_annotations.LastOrDefault(a => RectangleF.Inflate(a.Bounds, tolerance, tolerance).Contains(pt));
				if (hit != null)
					hit.Selected = !hit.Selected;
				Invalidate();
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!m_bMouseDown)
				return;
			if ((EOCImagePropActions)Action == EOCImagePropActions.eoOCImageActionDrag)
			{
				m_ptOrigin = new PointF(m_ptOrigin.X + e.X - m_ptLast.X, m_ptOrigin.Y + e.Y - m_ptLast.Y);
				ClampOrigin();
			}
			else if (m_drawing != null)
			{
				EOCImagePropAnnTools eTool = m_drawing.Tool;
				if (m_drawing.Kind == EOCImagePropActions.eoOCImageActionAnn && (eTool == EOCImagePropAnnTools.Freehand || eTool == EOCImagePropAnnTools.Polyline || eTool == EOCImagePropAnnTools.Polygon))
					m_drawing.Points.Add(ToImage(e.Location));
				else
					m_drawing.Points[1] = ToImage(e.Location);
			}
			m_ptLast = e.Location;
			Invalidate();
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (!m_bMouseDown)
				return;
			m_bMouseDown = false;
			m_ptLast = e.Location;
			switch ((EOCImagePropActions)Action)
			{
				case EOCImagePropActions.eoOCImageActionZoom:
					if (DragRect(e.Location).Width < 4)
						ZoomTo(new Rectangle(e.X - ClientSize.Width / 4, e.Y - ClientSize.Height / 4, ClientSize.Width / 2, ClientSize.Height / 2));
					else
						ZoomTo(DragRect(e.Location));
					break;
				case EOCImagePropActions.eoOCImageActionCallout:
					Rectangle rc = DragRect(e.Location);
					if (rc.Width >= 4 && rc.Height >= 4)
					{
						PointF tl = ToImage(rc.Location), br = ToImage(new PointF(rc.Right, rc.Bottom));
						m_callouts.Add(RectangleF.FromLTRB(tl.X, tl.Y, br.X, br.Y));
						m_events.CreateCallout(m_callouts.Count);
					}
					break;
				case EOCImagePropActions.eoOCImageActionDragroll:
					float fAngle = DragAngle;
					Rotate(ActivePane, fAngle, (int)EOCImagePropRotate.eoOCImageRotateFreeRotatePeriodic, RotatorFillColor);
					m_events.RotatorStateChange(ActivePane, (short)EOCImageRotatorStates.Closed, fAngle);
					break;
			}
			if (m_drawing != null && m_drawing.Points.Count > 1)
				m_annotations.Add(m_drawing);
			m_drawing = null;
			Invalidate();
		}

		private void OpenTextBox(Point pt)
		{
			m_ptText = ToImage(pt);
			m_textBox = new TextBox();
			m_textBox.Location = pt;
			m_textBox.Width = 200;
			m_textBox.KeyDown += delegate(object sender, KeyEventArgs e) { if (e.KeyCode == Keys.Return) CloseTextBox(); };
			m_textBox.LostFocus += delegate { CloseTextBox(); };
			Controls.Add(m_textBox);
			m_textBox.Focus();
			m_events.OpenTextBox(ActivePane);
		}

		private void CloseTextBox()
		{
			TextBox textBox = m_textBox;
			if (textBox == null)
				return;
			m_textBox = null;
			if (textBox.Text.Length > 0)
			{
				CAnnotation ann = new CAnnotation();
				ann.Kind = EOCImagePropActions.eoOCImageActionAnn;
				ann.Tool = EOCImagePropAnnTools.Text;
				ann.Color = ColorTranslator.FromOle((int)AnnToolColor);
				ann.Points.Add(m_ptText);
				ann.Text = textBox.Text;
				m_annotations.Add(ann);
			}
			Controls.Remove(textBox);
			textBox.Dispose();
			m_events.CloseTextBox(ActivePane);
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			if (m_image == null)
				return;
			if (m_bMouseDown && (EOCImagePropActions)Action == EOCImagePropActions.eoOCImageActionDragroll)
			{
				g.TranslateTransform(ClientSize.Width / 2f, ClientSize.Height / 2f);
				g.RotateTransform(DragAngle);
				g.TranslateTransform(-ClientSize.Width / 2f, -ClientSize.Height / 2f);
			}
			g.InterpolationMode = m_fScale < 1 ? InterpolationMode.HighQualityBilinear : InterpolationMode.NearestNeighbor;
			g.DrawImage(m_image, m_ptOrigin.X, m_ptOrigin.Y, m_image.Width * m_fScale, m_image.Height * m_fScale);
			foreach (CAnnotation ann in m_annotations.Concat(m_drawing != null ? new[] { m_drawing } : new CAnnotation[0]))
				DrawAnnotation(g, ann);
			if (m_bShowCallouts)
			{
				using (Pen pen = new Pen(ColorTranslator.FromOle((int)CalloutFrameColor), Math.Max(1, (int)CalloutFrameThickness)))
				{
					foreach (RectangleF rc in m_callouts)
					{
						PointF tl = ToScreen(rc.Location);
						g.DrawRectangle(pen, tl.X, tl.Y, rc.Width * m_fScale, rc.Height * m_fScale);
					}
				}
			}
			if (m_bMouseDown && ((EOCImagePropActions)Action == EOCImagePropActions.eoOCImageActionZoom || (EOCImagePropActions)Action == EOCImagePropActions.eoOCImageActionCallout))
			{
				using (Pen pen = new Pen(Color.Gray) { DashStyle = DashStyle.Dash })
					g.DrawRectangle(pen, DragRect(m_ptLast));
			}
		}

		private void DrawAnnotation(Graphics g, CAnnotation ann)
		{
			PointF[] pts = ann.Points.Select(ToScreen).ToArray();
			RectangleF rc = RectangleF.FromLTRB(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Max(p => p.X), pts.Max(p => p.Y));
			using (Pen pen = new Pen(ann.Color, ann.Thickness * Math.Max(m_fScale, 0.5f)))
			using (Brush brush = new SolidBrush(ann.Kind == EOCImagePropActions.eoOCImageActionHighlight ? Color.FromArgb(96, ann.Color) : ann.Color))
			{
				if (ann.Kind != EOCImagePropActions.eoOCImageActionAnn)
				{
					g.FillRectangle(brush, rc);
				}
				else
				{
					switch (ann.Tool)
					{
						case EOCImagePropAnnTools.Line: g.DrawLine(pen, pts[0], pts[pts.Length - 1]); break;
						case EOCImagePropAnnTools.Arrow:
							pen.CustomEndCap = new AdjustableArrowCap(4, 4);
							g.DrawLine(pen, pts[0], pts[pts.Length - 1]);
							break;
						case EOCImagePropAnnTools.Rectangle: g.DrawRectangle(pen, rc.X, rc.Y, rc.Width, rc.Height); break;
						case EOCImagePropAnnTools.Ellipse: g.DrawEllipse(pen, rc); break;
						case EOCImagePropAnnTools.FilledRectangle: g.FillRectangle(brush, rc); break;
						case EOCImagePropAnnTools.FilledEllipse: g.FillEllipse(brush, rc); break;
						case EOCImagePropAnnTools.Polygon: if (pts.Length > 2) g.FillPolygon(brush, pts); break;
						case EOCImagePropAnnTools.Text:
							using (Font font = new Font(AnnFontName ?? "Arial", Math.Max(1f, AnnFontSize * m_fScale), (AnnFontBold != 0 ? FontStyle.Bold : 0) | (AnnFontItalic != 0 ? FontStyle.Italic : 0) | (AnnFontUnderline != 0 ? FontStyle.Underline : 0) | (AnnFontStrikeThrough != 0 ? FontStyle.Strikeout : 0)))
								g.DrawString(ann.Text, font, brush, pts[0]);
							break;
						default: g.DrawLines(pen, pts); break;
					}
				}
			}
			if (ann.Selected)
			{
				using (Pen pen = new Pen(Color.Gray) { DashStyle = DashStyle.Dot })
					g.DrawRectangle(pen, rc.X - 2, rc.Y - 2, rc.Width + 4, rc.Height + 4);
			}
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (m_image != null)
				FitImage(-1);
		}
		#endregion

		#region Properties
		uint _DOCImage.BackColor
		{
			get { return (uint)ColorTranslator.ToOle(BackColor); }
			set { BackColor = ColorTranslator.FromOle((int)value); }
		}

		sbyte _DOCImage.Enabled
		{
			get { return (sbyte)(Enabled ? 1 : 0); }
			set { Enabled = value != 0; }
		}

		public string LeftFilename { get { return m_strSourceFile; } set { LoadFile(value, 0); } }
		public string RightFilename { get; set; }
		public sbyte FitToWindow { get; set; }
		public sbyte KeepAspect { get; set; }
		public sbyte HideScrollBars { get; set; }
		public short MaxZoomFactor { get; set; }
		public short PanPercent { get; set; }
		public short ZoomOnLoad { get; set; }
		public sbyte ZoomToRect { get; set; }
		public short ActivePane { get; set; }
		public sbyte SplitScreen { get; set; }
		public sbyte SplitHorizontal { get; set; }
		public short BitonalScaling { get; set; }
		public sbyte ShadedCallouts { get; set; }
		public short ShadedGrayscale { get; set; }
		public uint RotatorFillColor { get; set; }
		public short Action { get; set; }
		public short AnnTool { get; set; }
		public short AnnToolThickness { get; set; }
		public uint AnnToolColor { get; set; }
		public uint RedactColor { get; set; }
		public uint HighlightColor { get; set; }
		public uint CalloutColor { get; set; }
		public short CalloutFrameThickness { get; set; }
		public uint CalloutFrameColor { get; set; }
		public uint CalloutHandleColor { get; set; }
		public short SplitFrameThickness { get; set; }
		public uint SplitFrameColor { get; set; }
		public string AnnFontName { get; set; }
		public short AnnFontSize { get; set; }
		public sbyte AnnFontBold { get; set; }
		public sbyte AnnFontStrikeThrough { get; set; }
		public sbyte AnnFontUnderline { get; set; }
		public sbyte PrintCallouts { get; set; }
		public sbyte PrintCalloutBorders { get; set; }
		public sbyte PrintBorder { get; set; }
		public uint PrintBorderColor { get; set; }
		public float PrintBorderThickness { get; set; }
		public sbyte AnnFontItalic { get; set; }
		public float MaxRotator { get; set; }
		public float MinRotator { get; set; }
		public short PaneSeparation { get; set; }
		public int PDFXResolution { get; set; }
		public int PDFYResolution { get; set; }
		public int PDFDisplayDepth { get; set; }
		public int PDFGraphicsAlpha { get; set; }
		public int PDFTextAlpha { get; set; }
		public sbyte PDFUseLibFonts { get; set; }
		public sbyte IgnoreDblClicks { get; set; }
		public float SmallRotation { get; set; }
		public float LargeRotation { get; set; }
		public short VerMajor { get; set; }
		public short VerMinor { get; set; }
		public short VerUpdate { get; set; }
		public short VerBuild { get; set; }
		public string VerTextFull { get; set; }
		public string VerTextShort { get; set; }
		public string VerBuildDate { get; set; }
		public string VerName { get; set; }
		public string VerDescription { get; set; }
		public string VerLocation { get; set; }
		public string VerCLSID { get; set; }
		public int VerPacked { get; set; }
		public short BorderStyle { get; set; }
		#endregion

		#region Not used by the program
		public short Print(sbyte bFullImage, short sPane) { throw new NotSupportedException(); }
		public void SetUserData(short sPane, int lData) { throw new NotSupportedException(); }
		public int GetUserData(short sPane) { throw new NotSupportedException(); }
		public short GetZoomState(short sPane) { throw new NotSupportedException(); }
		public short GetPanStates(short sPane) { throw new NotSupportedException(); }
		public short SwapPanes() { throw new NotSupportedException(); }
		public short Despeckle(short sPane) { throw new NotSupportedException(); }
		public short RemoveDots(short sPane, double dMinDiameterInches, double dMaxDiameterInches, int lFlags) { throw new NotSupportedException(); }
		public short CleanUp(short sPane) { throw new NotSupportedException(); }
		public short RemoveBorders(short sPane, int lBorderPercent, int lWhiteNoise, int lVariance, int lFlags) { throw new NotSupportedException(); }
		public void SetAnnProperties() { throw new NotSupportedException(); }
		public short PrintDC(int hDC, short bFullImage, short bAutoRotate, short sLeft, short sTop, short sWidth, short sHeight, short sPane) { throw new NotSupportedException(); }
		public void SetPDFOptions(short sPane) { throw new NotSupportedException(); }
		public void AboutBox() { throw new NotSupportedException(); }
		#endregion
	}
}
