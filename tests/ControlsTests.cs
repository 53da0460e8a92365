// Tests of the controls (RENLAREL.OblaRo.Base.Controls, RENLAREL.OblaRo.Controls): each control is placed on a form shown
// under Xvfb and driven through its own methods and handlers as its host view does.
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Infragistics.Win;
using RENLAREL.OblaRo.Base.Controls;
using RENLAREL.OblaRo.Controls;
using RENLAREL.OblaRo.CSLib;
using RENLAREL.OblaRo.CSLib.Xml;
using Xunit;

namespace OblaRo.Tests
{
    // A case record as the tree nodes read it.
    internal class H6Record : ICxCaseRecord
    {
        /// <summary>
        /// The fields are public so each test can set them directly. Order feeds GetDisplayOrder,
        /// and Modified is returned as both the created and the modified time.
        /// </summary>
        public long AutoId; public string MediaId, Name; public long Order; public DateTime Modified;
        public EOCMediaLevels Level = EOCMediaLevels.L1; public EOCMediaTypes Type = EOCMediaTypes.Document;
        /// <summary>
        /// iDay picks the day of the month, so records differ in Modified by whole days, which the
        /// Modified sort orders by.
        /// </summary>
        public H6Record(long lAutoId, string strMediaId, string strName, long lOrder, int iDay)
        { AutoId = lAutoId; MediaId = strMediaId; Name = strName; Order = lOrder; Modified = new DateTime(2020, 1, iDay); }
        /// <summary>
        /// The record has no parent, no children and no flags, so each node stands alone at the top
        /// level of the tree.
        /// </summary>
        public ICxCaseRecord GetParent() { return null; }
        public EOCMediaTypes GetParentMediaType() { return EOCMediaTypes.Unknown; }
        public long GetParentId() { return 0; }
        public long GetAutoId() { return AutoId; }
        public string GetUniqueId() { return AutoId.ToString(); }
        public string GetMediaId() { return MediaId; }
        public long GetFlags() { return 0; }
        public long GetChildCount() { return 0; }
        public long GetDisplayOrder() { return Order; }
        public long GetBarcodeId() { return AutoId; }
        /// <summary>
        /// The text has the same "MediaId - Name" form that Node gives the tree node, so the Text
        /// sort and the label editor see one format.
        /// </summary>
        public string GetText(EOCTextModes eTextMode) { return MediaId + " - " + Name; }
        public string GetBarcode() { return MediaId; }
        public string GetName() { return Name; }
        public string GetFileName() { return ""; }
        public string GetFileSpec() { return ""; }
        public EOCMediaTypes GetMediaType() { return Type; }
        public EOCMediaLevels GetMediaLevel() { return Level; }
        public DateTime GetCreatedOn() { return Modified; }
        public long GetCreatedBy() { return 0; }
        public DateTime GetModifiedOn() { return Modified; }
        public long GetModifiedBy() { return 0; }
        public double GetDuration() { return 0; }
        public EOCRelationships GetRelationship(ICxCaseRecord IRecord) { return EOCRelationships.None; }
        public void FillPropertiesBag(COCProperties aProperties) { }
        public bool SetProperty(COCSetPropArgs Args) { return false; }
        public XmlNode GetXmlNode(XmlDocument xmlDocument, string strName) { return null; }
        public bool GetFlag(long lFlag) { return false; }
        public EOCDataTypes GetDataType() { return default(EOCDataTypes); }
    }

    internal static class H6Ui
    {
        /// <summary>
        /// The control is docked into a form of the given client size and shown. Messages are then
        /// pumped so handles, layout and node bounds exist before the test reads them. The caller
        /// disposes the form.
        /// </summary>
        public static Form Show(Control ctrl, int iWidth = 400, int iHeight = 300)
        {
            Form form = new Form();
            form.ClientSize = new Size(iWidth, iHeight);
            ctrl.Dock = DockStyle.Fill;
            form.Controls.Add(ctrl);
            form.Show();
            Pump();
            return form;
        }

        /// <summary>
        /// No message loop runs during a test, so this loop calls DoEvents with 5 ms sleeps for at
        /// least iMs. That lets painting, timers and playback advance on the test thread.
        /// </summary>
        public static void Pump(int iMs = 50)
        {
            DateTime end = DateTime.Now.AddMilliseconds(iMs);
            do { Application.DoEvents(); Thread.Sleep(5); } while (DateTime.Now < end);
        }

        /// <summary>
        /// Invokes Control's protected OnXxx method by name through reflection, so the control's
        /// handlers run as if the event had occurred, without real input.
        /// </summary>
        public static void Raise(Control ctrl, string strMethod, EventArgs e)
        {
            typeof(Control).GetMethod(strMethod, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ctrl, new object[] { e });
        }

        /// <summary>
        /// The loop walks up the base types because GetField with NonPublic does not return private
        /// fields declared on a base class. If no type has the field, MissingFieldException is
        /// thrown.
        /// </summary>
        public static T Field<T>(object O, string strName)
        {
            for (Type t = O.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo fi = t.GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (fi != null) return (T)fi.GetValue(O);
            }
            throw new MissingFieldException(O.GetType().Name, strName);
        }

        // A 16 bit mono PCM WAV of a tone lasting the given seconds.
        public static string MakeWave(double dSeconds)
        {
            // The file goes in the temp folder under a unique name, and the caller deletes it.
            string strFile = Path.Combine(Path.GetTempPath(), "h6_" + Guid.NewGuid().ToString("N") + ".wav");
            // At 8000 frames per second a 4.0 s tone gives 32000 frames and 64000 data bytes, so
            // the size written next is 36 + 64000 = 64036.
            int iRate = 8000, iFrames = (int)(iRate * dSeconds);
            using (BinaryWriter w = new BinaryWriter(File.Create(strFile)))
            {
                w.Write(0x46464952); w.Write(36 + iFrames * 2); w.Write(0x45564157);
                // The byte rate is iRate * 2 and the block align is 2 because each mono 16 bit
                // frame takes two bytes.
                w.Write(0x20746d66); w.Write(16); w.Write((short)1); w.Write((short)1); w.Write(iRate); w.Write(iRate * 2); w.Write((short)2); w.Write((short)16);
                w.Write(0x61746164); w.Write(iFrames * 2);
                // A 440 cycle per second sine with amplitude 12000 stays within the range of a
                // short, so the cast never overflows.
                for (int i = 0; i < iFrames; i++) w.Write((short)(12000 * Math.Sin(2 * Math.PI * 440 * i / iRate)));
            }
            return strFile;
        }
    }

    public class ControlsTests
    {
        /// <summary>
        /// The node text uses the same form as GetText, and the attached record is what
        /// GetCaseRecord returns.
        /// </summary>
        private static COCCaseTreeNode Node(H6Record rec)
        {
            COCCaseTreeNode node = new COCCaseTreeNode(rec.MediaId + " - " + rec.Name);
            node.SetCaseRecord(rec);
            return node;
        }

        [Fact]
        public void CaseTree_ShowsRecordsSortsSelectsHitTestsAndHighlightsDrops()
        {
            COCCaseTreeCtrl tree = new COCCaseTreeCtrl();
            // Every sort field orders these three records differently: AutoIds 3, 1, 2; media IDs
            // B-2, A-9, C-1; names Alpha, Gamma, Beta; display orders 2, 3, 1; days 5, 1, 9.
            H6Record a = new H6Record(3, "B-2", "Alpha", 2, 5), b = new H6Record(1, "A-9", "Gamma", 3, 1), c = new H6Record(2, "C-1", "Beta", 1, 9);
            COCCaseTreeNode na = Node(a), nb = Node(b), nc = Node(c);
            tree.Nodes.Add(na); tree.Nodes.Add(nb); tree.Nodes.Add(nc);
            using (Form form = H6Ui.Show(tree))
            {
                // GetCaseRecord hands back the very object attached in Node, and MediaLevel comes
                // from the record's level.
                Assert.Same(b, nb.GetCaseRecord(false));
                Assert.Equal(EOCMediaLevels.L1, nb.MediaLevel);

                // each sort field orders the nodes by its own value
                var expected = new[] {
                    Tuple.Create(EOCTreeSortFields.DatabaseId, "A-9 C-1 B-2"), Tuple.Create(EOCTreeSortFields.Text, "A-9 B-2 C-1"),
                    Tuple.Create(EOCTreeSortFields.DisplayOrder, "C-1 B-2 A-9"), Tuple.Create(EOCTreeSortFields.MediaID, "A-9 B-2 C-1"),
                    Tuple.Create(EOCTreeSortFields.Name, "B-2 C-1 A-9"), Tuple.Create(EOCTreeSortFields.Modified, "A-9 B-2 C-1"),
                    Tuple.Create(EOCTreeSortFields.TreePosition, "B-2 A-9 C-1") };
                foreach (var sort in expected)
                {
                    COCBaseTreeSorter sorter = new COCBaseTreeSorter();
                    sorter.SortOn = sort.Item1;
                    // A new sorted collection is built for each field. The nodes are added as nc,
                    // na, nb, which differs from the tree order na, nb, nc, so TreePosition must
                    // follow the tree and not the order of adding.
                    COCCaseTreeNodes nodes = new COCCaseTreeNodes(sorter);
                    nodes.KeepSorted = true;
                    nodes.Add(nc); nodes.Add(na); nodes.Add(nb);
                    string strOrder = "";
                    foreach (COCCaseTreeNode node in nodes) strOrder += (strOrder.Length > 0 ? " " : "") + node.GetCaseRecord(false).GetMediaId();
                    // The failure message carries the sort field and the order actually found.
                    Assert.True(sort.Item2 == strOrder, sort.Item1 + ": " + strOrder);
                }

                // node under a point, and a right click there selects it
                Rectangle rect = nc.Bounds;
                // The point is 2 px inside nc's left edge at its vertical middle, in the tree's
                // client coordinates.
                Point pt = new Point(rect.Left + 2, rect.Top + rect.Height / 2);
                Assert.Same(nc, tree.GetNode(pt));
                // With MRSelect set, a right mouse down on a node is expected to select it.
                tree.MRSelect = true;
                H6Ui.Raise(tree, "OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, pt.X, pt.Y, 0));
                Assert.Same(nc, tree.GetSelection());

                // dragging over the node's top, middle and bottom marks above, on and below
                COCBaseTreeDrawFilter filter = new COCBaseTreeDrawFilter();
                int iQueries = 0;
                // The handler counts queries and checks that each one concerns nb, the highlighted
                // node. The Refresh below must raise at least one.
                filter.QueryStateAllowed += delegate (object s, COCBaseTreeDrawFilter.CQueryStateAllowedArgs e) { iQueries++; Assert.Same(nb, e.m_objNode); };
                tree.DrawFilter = filter;
                rect = nb.Bounds;
                // Points at the node's top + 1, its middle and its bottom - 1 are expected to give
                // AboveNode, OnNode and BelowNode, in that order.
                filter.SetDropHighlightNode(nb, new Point(5, rect.Top + 1));
                Assert.Equal(EOCTreeDropPositions.AboveNode, filter.DropLinePosition);
                filter.SetDropHighlightNode(nb, new Point(5, rect.Top + rect.Height / 2));
                Assert.Equal(EOCTreeDropPositions.OnNode, filter.DropLinePosition);
                filter.SetDropHighlightNode(nb, new Point(5, rect.Bottom - 1));
                Assert.Equal(EOCTreeDropPositions.BelowNode, filter.DropLinePosition);
                tree.Refresh();
                Assert.True(iQueries > 0);
            }
        }

        [Fact]
        public void DropHighlight_AsksForARepaintOnlyWhenTheNodeOrPositionChanges()
        {
            // The nodes are not in any tree, and the point is Point.Empty on every call, so only
            // the node changes between the calls.
            COCCaseTreeNode na = new COCCaseTreeNode("A"), nb = new COCCaseTreeNode("B");
            COCBaseTreeDrawFilter filter = new COCBaseTreeDrawFilter();
            Assert.True(filter.SetDropHighlightNode(na, Point.Empty));     // first node
            Assert.False(filter.SetDropHighlightNode(na, Point.Empty));    // same node and position
            Assert.True(filter.SetDropHighlightNode(nb, Point.Empty));     // another node
            Assert.True(filter.SetDropHighlightNode(null, Point.Empty));   // off the nodes
        }

        [Fact]
        public void LabelEditor_EditsMediaIdAndNameKeepingTheDelimiter()
        {
            COCCaseTreeCtrl tree = new COCCaseTreeCtrl();
            // The editor is built with a default owner and set through Override, so the tree uses
            // it for label editing, which LabelEdit turns on.
            COCCaseTreeEditor editor = new COCCaseTreeEditor(new DefaultEditorOwner(new DefaultEditorOwnerSettings()));
            tree.Override.Editor = editor;
            tree.Override.LabelEdit = DefaultableBoolean.True;
            // bare has no delimiter in its text and no case record attached.
            COCCaseTreeNode node = Node(new H6Record(1, "DOC-7", "Contract", 1, 1)), bare = new COCCaseTreeNode("DOC-8");
            tree.Nodes.Add(node); tree.Nodes.Add(bare);
            using (Form form = H6Ui.Show(tree))
            {
                // The editor is used through its listener interface so key downs reach it the way
                // the text box would send them.
                IEmbeddableTextBoxListener keys = editor;
                Assert.True(tree.SetSelection(node, true));
                Assert.True(editor.IsEditingID);                       // the media ID part is selected first
                Assert.Equal("DOC-7", editor.TextBox.SelectedText);

                editor.OnAppKeyDown(Keys.Tab, Keys.None);               // tab goes to the name
                Assert.Equal("Contract", editor.TextBox.SelectedText);
                // In "DOC-7 - Contract" the media ID spans positions 0 to 4, the delimiter 5 to 7
                // and the name starts at 8, so a caret at 12 is inside the name.
                editor.SelectionStart = 12; editor.SelectionLength = 0; // caret inside the name, tab goes back
                editor.OnAppKeyDown(Keys.Tab, Keys.None);
                Assert.Equal("DOC-7", editor.TextBox.SelectedText);

                // The caret at 5 sits just before the delimiter, so Delete would remove its first
                // character. The key is expected to come back handled, which stops it.
                editor.SelectionStart = 5; editor.SelectionLength = 0;  // the delimiter can't be deleted
                KeyEventArgs del = new KeyEventArgs(Keys.Delete);
                keys.OnKeyDown(del);
                Assert.True(del.Handled);

                editor.TextBox.Text = "DOC-7 - Contract signed";
                // ExitEditMode commits the text typed into the editor, so the node's label becomes
                // the new text.
                tree.PerformAction(Infragistics.Win.UltraWinTree.UltraTreeAction.ExitEditMode, false, false);
                Assert.Equal("DOC-7 - Contract signed", node.Text);

                // a label without the delimiter gets one while edited, and loses it if left empty
                Assert.True(tree.SetSelection(bare, true));
                // Entering edit on a label without the delimiter is expected to append " - ",
                // leaving an empty name part after it.
                Assert.Equal("DOC-8 - ", editor.TextBox.Text);
                tree.PerformAction(Infragistics.Win.UltraWinTree.UltraTreeAction.ExitEditMode, false, false);
                // With the name left empty, leaving edit mode is expected to drop the appended
                // delimiter.
                Assert.Equal("DOC-8", bare.Text);
            }
        }

        [Fact]
        public void TranscriptGrid_ShowsPagesAndLinesSelectsByPageAndLineAndSearches()
        {
            COCXmlDeposition depo = new COCXmlDeposition();
            string[] aTexts = { "Please state your name.", "John Smith.", "Where were you that night?", "At home.", "Alone?", "Yes, alone." };
            for (int i = 0; i < aTexts.Length; i++)
            {
                COCXmlDepoLine line = new COCXmlDepoLine();
                line.Page = 10 + i / 3; line.Line = 1 + i % 3; line.Prefix = (i % 2 == 0) ? "Q" : "A"; line.Text = aTexts[i];
                // Each line gets its own two second slice of video and is marked synched.
                line.VideoID = "V1"; line.VideoStart = i * 2; line.VideoStop = i * 2 + 2; line.IsSynched = true;
                depo.Transcript.Add(line);
            }
            COCTransGridCtrl grid = new COCTransGridCtrl();
            using (Form form = H6Ui.Show(grid))
            {
                Assert.True(grid.SetDeposition(depo));
                Assert.Equal(6, grid.UltraGrid.Rows.Count);
                // The grid cells hold strings, so the expected values are text.
                Assert.Equal("10", grid.UltraGrid.Rows[0].Cells["GP"].Value);    // the page shows on its first line only
                Assert.Equal("", grid.UltraGrid.Rows[1].Cells["GP"].Value);
                Assert.Equal("11", grid.UltraGrid.Rows[3].Cells["GP"].Value);
                Assert.Equal("2", grid.UltraGrid.Rows[4].Cells["LN"].Value);
                Assert.Equal("Alone?", grid.UltraGrid.Rows[4].Cells["TEXT"].Value);

                long lPGLN = COCHelper.GetPGLN(11, 2);
                Assert.True(grid.SetSelection(lPGLN, true, true));
                Assert.True(grid.IsSelected(lPGLN));
                Assert.Equal("Alone?", grid.GetSelections()[0].Text);

                grid.SearchGrid("alone");                                       // case sensitive: not "Alone?"
                // The hit is the depo line object itself, which is why the assertion uses Same.
                Assert.Same(depo.Transcript[5], grid.SearchHighlight);
                Assert.Equal(1, grid.SearchResults.Count);
            }
        }

        private static void ClickTool(Control ctrl, string strKey)
        {
            // The toolbar manager is read from the control's private field.
            Infragistics.Win.UltraWinToolbars.UltraToolbarsManager manager = H6Ui.Field<Infragistics.Win.UltraWinToolbars.UltraToolbarsManager>(ctrl, "m_ctrlToolbarManager");
            // The private click handler is called with the manager as sender and the tool with
            // this key, which is the same path a real click on the tool takes.
            ctrl.GetType().GetMethod("OnUltraToolClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(ctrl, new object[] { manager, new Infragistics.Win.UltraWinToolbars.ToolClickEventArgs(manager.Tools[strKey]) });
        }

        [Fact]
        public void Tuner_PlaysAndSetsTunePointsThroughTheVideoStandIn()
        {
            // The 4 s wave covers every position the test cues, from 0 to 3.
            string strWave = H6Ui.MakeWave(4.0);
            CFenbeRixTunerCtrl tuner = new CFenbeRixTunerCtrl();
            tuner.AppSettings = new COCAppSettings();
            System.Collections.Generic.List<EFenbeRixCtrlEvents> events = new System.Collections.Generic.List<EFenbeRixCtrlEvents>();
            // Each event id the tuner raises is collected, so later checks can look for a state
            // change.
            tuner.FenbeRixCtrlEvent += delegate (object s, CFenbeRixCtrlArgs e) { events.Add(e.EventId); };
            COCXmlDesignation desig = new COCXmlDesignation();
            desig.StartTime = 1.0; desig.StopTime = 3.0; desig.HasText = false;   // a clip, tuned by time only
            COCXmlLink link = new COCXmlLink();
            link.VideoPos = 2.0;
            desig.Links.Add(link);
            try
            {
                using (Form form = H6Ui.Show(tuner, 400, 320))
                {
                    // loading cues the player to the designation's start, tuning its start
                    Assert.True(tuner.SetProperties(strWave, desig));
                    Assert.Equal(EFenbeRixCtrlTunePositions.Start, tuner.TunePosition);
                    // The positions are compared to one decimal place, since the player's cue may
                    // land slightly off.
                    Assert.Equal(1.0, tuner.PlayerPosition, 1);

                    // play, then pause: the position moves on
                    ClickTool(tuner.VideoPlayerCtrl, "PlayPause");
                    // Pumping for about 600 ms lets playback run. A state change event is expected
                    // along the way.
                    H6Ui.Pump(600);
                    Assert.Contains(EFenbeRixCtrlEvents.PlayerStateChanged, events);
                    ClickTool(tuner.VideoPlayerCtrl, "PlayPause");
                    H6Ui.Pump(100);
                    // Starting from 1.0, more than 0.2 s must have played, which leaves room for
                    // the time playback takes to start.
                    Assert.True(tuner.PlayerPosition > 1.2, "position " + tuner.PlayerPosition);

                    // a new start point is taken from the player's position
                    Assert.True(tuner.SetPosition(1.5));
                    Assert.True(tuner.IsModified(desig, null));
                    Assert.True(tuner.SetAttributes(desig));
                    Assert.Equal(1.5, desig.StartTime, 2);
                    Assert.True(desig.StartTuned);

                    // the link point likewise
                    Assert.True(tuner.SetProperties(link));
                    // Switching the tune position to Link cues the player to the link's 2.0 s.
                    tuner.SetTunePosition(EFenbeRixCtrlTunePositions.Link);
                    Assert.Equal(2.0, tuner.PlayerPosition, 1);
                    Assert.True(tuner.SetPosition(2.5));
                    Assert.True(tuner.SetAttributes(link));
                    Assert.Equal(2.5, link.VideoPos, 2);
                    Assert.True(link.IsTuned);
                }
            }
            finally
            {
                File.Delete(strWave);
            }
        }

        [Fact]
        public void Tuner_TunesStartAndEndWithThePlayersStepAndCueTools()
        {
            string strWave = H6Ui.MakeWave(4.0);
            CFenbeRixTunerCtrl tuner = new CFenbeRixTunerCtrl();
            tuner.AppSettings = new COCAppSettings();
            COCXmlDesignation desig = new COCXmlDesignation();
            desig.StartTime = 1.0; desig.StopTime = 3.0; desig.HasText = false;
            try
            {
                using (Form form = H6Ui.Show(tuner, 400, 320))
                {
                    // Step Fwd steps on from the position
                    Assert.True(tuner.SetProperties(strWave, desig));
                    // StepFwd is expected to move from 1.0 to 1.05, one step of 0.05 s. The 500 ms
                    // pump gives the step time to finish.
                    ClickTool(tuner.VideoPlayerCtrl, "StepFwd");
                    H6Ui.Pump(500);
                    Assert.Equal(1.05, tuner.PlayerPosition, 2);
                    Assert.True(tuner.SetAttributes(desig));
                    Assert.Equal(1.05, desig.StartTime, 2);

                    // the movie's first frame is a position to tune to like any other
                    ClickTool(tuner.VideoPlayerCtrl, "Back5");
                    Assert.Equal(0.0, tuner.PlayerPosition, 2);
                    Assert.True(tuner.IsModified(desig, null));
                    Assert.True(tuner.SetAttributes(desig));
                    Assert.Equal(0.0, desig.StartTime, 2);

                    // the end: cued to it, one second back
                    tuner.SetTunePosition(EFenbeRixCtrlTunePositions.End);
                    ClickTool(tuner.VideoPlayerCtrl, "Back1");
                    Assert.True(tuner.SetAttributes(desig));
                    Assert.Equal(2.0, desig.StopTime, 2);
                    Assert.True(desig.StopTuned);
                }
            }
            finally
            {
                File.Delete(strWave);
            }
        }

        [Fact]
        public void Player_RefreshesWithoutDepoLineControls()
        {
            // the video editor resets its tuner when a database opens, before its tab was ever shown
            Assert.True(new CFenbeRixTunerCtrl().SetProperties("", (COCXmlDesignation)null));

            // a player set to show no depo lines still loads and moves
            string strWave = H6Ui.MakeWave(4.0);
            CFenbeRixPlayerCtrl player = new CFenbeRixPlayerCtrl();
            player.AppSettings = new COCAppSettings();
            // No depo line rows are shown, so loading and moving must work without those controls.
            player.VisibleDepoLines = 0;
            COCXmlDesignation desig = new COCXmlDesignation();
            desig.StartTime = 1.0; desig.StopTime = 3.0; desig.HasText = false;
            try
            {
                using (Form form = H6Ui.Show(player, 400, 320))
                {
                    Assert.True(player.SetProperties(strWave, desig));
                    // The player is moved to 2.0 and given 200 ms to settle before its position is
                    // read.
                    Assert.True(player.SetPosition(2.0, false));
                    H6Ui.Pump(200);
                    Assert.Equal(2.0, player.PlayerPosition, 1);
                }
            }
            finally
            {
                File.Delete(strWave);
            }
        }

        [Fact]
        public void Player_PlaysContentLoadedWithoutADesignation()
        {
            string strWave = H6Ui.MakeWave(4.0);
            CFenbeRixTunerCtrl tuner = new CFenbeRixTunerCtrl();
            tuner.AppSettings = new COCAppSettings();
            try
            {
                using (Form form = H6Ui.Show(tuner, 400, 320))
                {
                    // With no designation the content is expected to start at 0, so after about
                    // 600 ms of play the position must be past 0.2.
                    Assert.True(tuner.SetProperties(strWave, (COCXmlDesignation)null));
                    ClickTool(tuner.VideoPlayerCtrl, "PlayPause");
                    H6Ui.Pump(600);
                    ClickTool(tuner.VideoPlayerCtrl, "PlayPause");
                    Assert.True(tuner.PlayerPosition > 0.2, "position " + tuner.PlayerPosition);
                }
            }
            finally
            {
                File.Delete(strWave);
            }
        }

        [Fact]
        public void Links_AddsLinksThatCarryTheirPageAndLine()
        {
            CFenbeRixLinksCtrl links = new CFenbeRixLinksCtrl();
            COCXmlDesignation desig = new COCXmlDesignation();
            desig.StartTime = 0.4; desig.StopTime = 2.0; desig.HasText = true;
            desig.FirstPGLN = COCHelper.GetPGLN(1, 3); desig.LastPGLN = COCHelper.GetPGLN(1, 10);
            links.FenbeRixCtrlEvent += delegate (object s, CFenbeRixCtrlArgs e)
            {
                // The control asks its host to add a link through the AddLink event. The handler
                // adds the link to the control and selects it, as a host view would.
                if (e.EventId == EFenbeRixCtrlEvents.AddLink) { links.Add(e.XmlLink, true); links.SetLink(e.XmlLink); }
            };
            using (Form form = H6Ui.Show(links))
            {
                Infragistics.Win.UltraWinGrid.UltraGrid grid = H6Ui.Field<Infragistics.Win.UltraWinGrid.UltraGrid>(links, "m_ctrlGrid");
                Assert.True(links.SetProperties("depo.mpg", desig));
                ClickTool(links, "AddLink");
                Assert.Equal("1", grid.Rows[0].Cells["PG"].Value);
                Assert.Equal("3", grid.Rows[0].Cells["LN"].Value);

                // a second link follows the first on its line
                ClickTool(links, "AddLink");
                // The designation holds both links, though the handler only passes each one to the
                // control.
                Assert.Equal(2, desig.Links.Count);
                // GetIndex gives the row of a link, so the second link's row can be found whatever
                // the grid order is.
                Assert.Equal("3", grid.Rows[links.GetIndex(desig.Links[1])].Cells["LN"].Value);
            }
        }

        [Fact]
        public void Links_AddsChangesAndDeletesLinks()
        {
            CFenbeRixLinksCtrl links = new CFenbeRixLinksCtrl();
            COCXmlDesignation desig = new COCXmlDesignation();
            desig.StartTime = 0; desig.StopTime = 60; desig.HasText = false;
            COCXmlLink first = new COCXmlLink();
            first.VideoPos = 10; first.SourceMediaID = "DOC-1";
            desig.Links.Add(first);
            COCXmlLink added = null;
            int iSaves = 0;
            // the host's part: add and delete the link, look the media ID up
            links.FenbeRixCtrlEvent += delegate (object s, CFenbeRixCtrlArgs e)
            {
                switch (e.EventId)
                {
                    // Each case plays the host: it adds a new link and selects it, removes a
                    // deleted link from the control and the designation, and answers a media ID
                    // lookup with "db-" plus the ID, marking the query handled.
                    case EFenbeRixCtrlEvents.AddLink: added = e.XmlLink; links.Add(e.XmlLink, true); links.SetLink(e.XmlLink); break;
                    case EFenbeRixCtrlEvents.DeleteLink: Assert.True(links.Delete(e.XmlLink)); e.XmlDesignation.Links.Remove(e.XmlLink); break;
                    case EFenbeRixCtrlEvents.QueryLinkSourceDbId: e.LinkSourceDbId = "db-" + e.LinkSourceMediaId; e.QueryHandled = true; break;
                    case EFenbeRixCtrlEvents.SaveChanges: iSaves++; break;
                }
            };
            using (Form form = H6Ui.Show(links))
            {
                Infragistics.Win.UltraWinGrid.UltraGrid grid = H6Ui.Field<Infragistics.Win.UltraWinGrid.UltraGrid>(links, "m_ctrlGrid");
                Assert.True(links.SetProperties("clip.wav", desig));
                Assert.Equal(1, grid.Rows.Count);
                Assert.Equal("DOC-1", grid.Rows[0].Cells["MediaID"].Value);

                ClickTool(links, "AddLink");
                Assert.NotNull(added);
                Assert.Equal(2, grid.Rows.Count);
                Assert.Equal(2, desig.Links.Count);
                Assert.Same(added, links.XmlLink);

                // change the new link's media and time in its row
                grid.PerformAction(Infragistics.Win.UltraWinGrid.UltraGridAction.ExitEditMode);
                Infragistics.Win.UltraWinGrid.UltraGridRow row = grid.Rows[links.GetIndex(added)];
                row.Cells["MediaID"].Value = "DOC-2";
                // The SS cell takes the time as text, and the assertion below expects "20" to
                // become a VideoPos of 20.0.
                row.Cells["SS"].Value = "20";
                Assert.True(links.IsModified(added, null));
                Assert.True(links.SetAttributes(added));
                Assert.Equal("DOC-2", added.SourceMediaID);
                // The database ID comes from the host's answer to the lookup, "db-" + "DOC-2".
                Assert.Equal("db-DOC-2", added.SourceDbID);
                Assert.Equal(20.0, added.VideoPos, 2);

                // DeleteLink removes the selected link, the added one, so only the first link
                // remains at index 0.
                ClickTool(links, "DeleteLink");
                Assert.Equal(1, grid.Rows.Count);
                Assert.Same(first, links.GetLink(0));
            }
        }

        [Fact]
        public void Links_SelectsTheLinkAskedForAndKeepsAFractionalTime()
        {
            CFenbeRixLinksCtrl links = new CFenbeRixLinksCtrl();
            COCXmlDesignation desig = new COCXmlDesignation();
            desig.StartTime = 0; desig.StopTime = 60; desig.HasText = false;
            COCXmlLink first = new COCXmlLink(), second = new COCXmlLink();
            // Only the first link is tuned, and its 10.6 s has a fraction that the row's whole
            // seconds cannot show.
            first.VideoPos = 10.6; first.IsTuned = true; first.SourceMediaID = "DOC-1"; first.SourceDbID = "db-DOC-1";
            second.VideoPos = 20; second.SourceMediaID = "DOC-2"; second.SourceDbID = "db-DOC-2";
            desig.Links.Add(first); desig.Links.Add(second);
            links.FenbeRixCtrlEvent += delegate (object s, CFenbeRixCtrlArgs e)
            {
                if (e.EventId == EFenbeRixCtrlEvents.QueryLinkSourceDbId) { e.LinkSourceDbId = "db-" + e.LinkSourceMediaId; e.QueryHandled = true; }
            };
            using (Form form = H6Ui.Show(links))
            {
                Assert.True(links.SetProperties("clip.wav", desig));
                Assert.True(links.SetProperties(second));
                Assert.Same(second, links.XmlLink);

                // its row shows 10 s; left as it is, the link keeps 10.6 s and stays tuned
                Assert.True(links.SetProperties(first));
                Assert.Same(first, links.XmlLink);
                // The row was left as shown, so the link is not reported modified, and
                // SetAttributes must not round its time to the row's 10 s.
                Assert.False(links.IsModified(first, null));
                Assert.True(links.SetAttributes(first));
                Assert.Equal(10.6, first.VideoPos, 3);
                Assert.True(first.IsTuned);
            }
        }

        [Fact]
        public void Waveform_LoadsAWaveAndDragsItsMarkers()
        {
            string strWave = H6Ui.MakeWave(4.0);
            COCWaveformCtrl waveform = new COCWaveformCtrl();
            System.Collections.Generic.List<string> events = new System.Collections.Generic.List<string>();
            waveform.OCWaveformCtrlEvent += delegate (object s, COCWaveformCtrlArgs e) { events.Add(e.Event + ":" + e.Marker); };
            try
            {
                using (Form form = H6Ui.Show(waveform, 400, 80))
                {
                    // The wave is loaded over 0 to 4 s, its whole length.
                    Assert.True(waveform.LoadAudio(strWave, 0, 4));
                    Assert.Equal(4.0, waveform.AudioDuration, 2);
                    Control visualizer = H6Ui.Field<Control>(waveform, "m_ctrlWaveformVisualizer");
                    // The same field is read as the visualizer type. A positive FrameCount shows
                    // that samples were read from the file.
                    Assert.True(H6Ui.Field<Alvas.Audio.WaveformVisualizer>(waveform, "m_ctrlWaveformVisualizer").FrameCount > 0);

                    waveform.CurrentMarkerPosition = 1.0; waveform.CurrentMarkerVisible = true;
                    waveform.StartMarkerPosition = 0.5; waveform.StartMarkerVisible = true;
                    waveform.StopMarkerPosition = 3.5; waveform.StopMarkerVisible = true;
                    visualizer.Refresh();

                    // press on each marker, move the pointer, release: the marker follows
                    double[] from = { 1.0, 0.5, 3.5 }, to = { 2.0, 1.5, 3.0 };
                    for (int i = 0; i < 3; i++)
                    {
                        // Time maps linearly across the visualizer's width between MinTime and
                        // MaxTime, 2 px above the bottom edge. For a 400 px width spanning 0 to 4
                        // s, 1.0 s gives x = 100.
                        Func<double, Point> screen = d => visualizer.PointToScreen(new Point((int)(visualizer.Width * (d - waveform.MinTime) / (waveform.MaxTime - waveform.MinTime)), visualizer.Height - 2));
                        Cursor.Position = screen(from[i]);
                        // The mouse arguments carry 0, 0, while the real pointer has been moved
                        // over the marker, so the control is expected to find the marker from the
                        // cursor position.
                        H6Ui.Raise(visualizer, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                        Cursor.Position = screen(to[i]);
                        // The pump lets the control follow the pointer's move before the button is
                        // released.
                        H6Ui.Pump(200);
                        H6Ui.Raise(visualizer, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                        visualizer.Refresh();
                    }
                    Assert.Equal(2.0, waveform.CurrentMarkerPosition, 1);
                    Assert.Equal(1.5, waveform.StartMarkerPosition, 1);
                    Assert.Equal(3.0, waveform.StopMarkerPosition, 1);
                    // Events are recorded as "Event:Marker", and releasing the stop marker is
                    // expected to report an end of drag for it.
                    Assert.Contains("EndMarkerDrag:StopPosition", events);
                }
            }
            finally
            {
                // The audio is unloaded before the wave file is deleted, even when an assertion
                // has failed.
                waveform.UnloadAudio();
                File.Delete(strWave);
            }
        }
    }
}
