/*
 * Checks the main window's list of today's affairs and the sticky-note windows. Notes live in the
 * static AffairMain.IlstFrmNote list; SaveNote stores them, GetNoteList reads them back, and the
 * stored list sits in the user's uRemark. Because that list and AffairMain.frmTools are static,
 * the constructor rebuilds the database and Dispose closes every note after each test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AffairSystem.Common;
using AffairSystem.DataModel;
using AffairSystem.Implement.Common;
using Xunit;

namespace AffairSystem.Tests
{
    /// <summary>
    /// 主窗口与便利贴
    /// </summary>
    public class NoteAndMainTests : IDisposable
    {
        public NoteAndMainTests()
        {
            TestHelper.FreshDatabase();
        }

        public void Dispose()
        {
            TestHelper.CloseNotes();
        }

        private static Note NewNote(string strId, string strBackColor, string strMsg)
        {
            Note objNote = new Note();
            objNote.id = strId;
            objNote.backColor = strBackColor;
            objNote.color = Color.Blue.ToArgb();
            objNote.fontSize = 11;
            objNote.isItalic = true;
            objNote.msg = strMsg;
            return objNote;
        }

        [Fact]
        public void MainWindowListsTodaysAffairsOpensSavedNotesAndMakesNewOnes()
        {
            AffairType objType = new AffairType();
            objType.Color = Color.Red.ToArgb();
            objType.FontSize = 12;
            objType.IsBold = true;
            new DBManagerProvider().GetIDBAffairTypeManager(DataLayerTests.strConn).Add(objType);
            Affair objAffair = DataLayerTests.NewAffair("开会", DateTime.Today, DateTime.Today, 0);
            // ID 1 relies on this being the first type added to the fresh database.
            objAffair.TypeID = 1;
            AffairSystemFacade.GetFacade().GetIDBAffairManager().AddAffair(objAffair);
            AffairSystemFacade.GetFacade().GetIDBAffairManager().AddAffair(DataLayerTests.NewAffair("昨天", DateTime.Today.AddDays(-1), DateTime.Today.AddDays(-1), 0));
            Affair objTomorrow = DataLayerTests.NewAffair("明天", DateTime.Today.AddDays(1), DateTime.Today.AddDays(1), 0);
            objTomorrow.TypeID = 1;
            AffairSystemFacade.GetFacade().GetIDBAffairManager().AddAffair(objTomorrow);
            AffairMain.IlstFrmNote.Add(new FrmNote(NewNote("n1", "绿", "旧的")));
            MainFun.SaveNote();
            // The note is saved and then its window closed, so the note the main window shows must
            // come from the saved list.
            Dispose();

            using (AffairMain frmMain = new AffairMain())
            {
                frmMain.Show();
                TestHelper.Pump(300);
                Panel panAffair = TestHelper.Find<Panel>(frmMain, "panAffair");
                // Only 开会 belongs to today, so exactly one label is expected: its text is the HHmm
                // time, a space and the name, coloured and bolded by its type. 明天 has the same
                // type but another day, so it is left out.
                Label objLabel = panAffair.Controls.OfType<Label>().Single();
                Assert.Equal("0905 开会", objLabel.Text);
                Assert.Equal(Color.Red.ToArgb(), objLabel.ForeColor.ToArgb());
                Assert.True(objLabel.Font.Bold);
                Assert.Single(panAffair.Controls.OfType<PictureBox>());
                Assert.Equal("旧的", AffairMain.IlstFrmNote.Single().TheNote.msg);
                Assert.True(AffairMain.IlstFrmNote.Single().Visible);

                TestHelper.Click(TestHelper.Find<Button>(frmMain, "btnNewNote"));
                // GetNoteList already returning two shows that the new note is saved at once. Its
                // defaults are background 黄 and size 9, and its window is shown.
                IList<Note> ilstNote = MainFun.GetNoteList();
                Assert.Equal(2, ilstNote.Count);
                Assert.Equal("黄", ilstNote[1].backColor);
                Assert.Equal(9, ilstNote[1].fontSize);
                Assert.True(AffairMain.IlstFrmNote[1].Visible);

                TestHelper.Click(TestHelper.Find<Button>(frmMain, "btnTools"));
                Assert.True(AffairMain.frmTools.Visible);
                // frmTools is static, so it is disposed and cleared here to keep it out of later
                // tests.
                AffairMain.frmTools.Dispose();
                AffairMain.frmTools = null;
            }
        }

        [Fact]
        public void SavedNotesAreReadBackFieldByField()
        {
            // A message containing a line break, an empty message and differing flags check that
            // all eight fields survive saving and reading back unchanged.
            Note objFirst = NewNote("n1", "青", "第一行\r\n第二行");
            Note objSecond = NewNote("n2", "棕", "");
            objSecond.isBold = true;
            objSecond.isUnderline = true;
            objSecond.isItalic = false;
            AffairMain.IlstFrmNote.Add(new FrmNote(objFirst));
            AffairMain.IlstFrmNote.Add(new FrmNote(objSecond));

            MainFun.SaveNote();
            IList<Note> ilstNote = MainFun.GetNoteList();

            Assert.Equal(2, ilstNote.Count);
            foreach (Note[] arrPair in new[] { new[] { objFirst, ilstNote[0] }, new[] { objSecond, ilstNote[1] } })
            {
                Assert.Equal(arrPair[0].id, arrPair[1].id);
                Assert.Equal(arrPair[0].backColor, arrPair[1].backColor);
                Assert.Equal(arrPair[0].color, arrPair[1].color);
                Assert.Equal(arrPair[0].fontSize, arrPair[1].fontSize);
                Assert.Equal(arrPair[0].isBold, arrPair[1].isBold);
                Assert.Equal(arrPair[0].isItalic, arrPair[1].isItalic);
                Assert.Equal(arrPair[0].isUnderline, arrPair[1].isUnderline);
                Assert.Equal(arrPair[0].msg, arrPair[1].msg);
            }
        }

        [Fact]
        public void NoteListThatDoesNotSplitIntoEightFieldsFails()
        {
            User objUser = AffairSystemFacade.GlbUser;
            // Three fields instead of the eight a note needs. The list is saved through Update so
            // that GetNoteList meets it and must throw ApplicationException.
            objUser.uRemark = "n1{Y!E#SItem}黄{Y!E#SItem}0";
            AffairSystemFacade.GetFacade().GetIDBUserManager().Update(objUser);

            Assert.Throws<ApplicationException>(() => MainFun.GetNoteList());
        }

        [Fact]
        public void NoteSettingChangesTheNoteOnlyWhenConfirmed()
        {
            // Both buttons apply the same edits to a fresh note. OK must copy them into the very
            // Note passed in; Cancel must leave it as NewNote made it (黄, size 11, italic). The
            // text colour is never edited and stays blue either way.
            foreach (string strButton in new[] { "btnOK", "btnCancel" })
            {
                Note objNote = NewNote("n1", "黄", "");
                using (FrmNoteSetting frmSetting = new FrmNoteSetting(objNote))
                {
                    frmSetting.Show();
                    TestHelper.Find<ComboBox>(frmSetting, "cboBackColor").SelectedItem = "粉";
                    TestHelper.Find<NumericUpDown>(frmSetting, "nudFontSize").Value = 20;
                    TestHelper.Find<CheckBox>(frmSetting, "chkBold").Checked = true;
                    TestHelper.Find<CheckBox>(frmSetting, "chkItalic").Checked = false;
                    TestHelper.Click(TestHelper.Find<Button>(frmSetting, strButton));

                    bool isConfirmed = strButton == "btnOK";
                    Assert.Same(objNote, frmSetting.TheNote);
                    Assert.Equal(isConfirmed ? "粉" : "黄", objNote.backColor);
                    Assert.Equal(isConfirmed ? 20 : 11, objNote.fontSize);
                    Assert.Equal(isConfirmed, objNote.isBold);
                    Assert.Equal(!isConfirmed, objNote.isItalic);
                    Assert.Equal(Color.Blue.ToArgb(), objNote.color);
                }
            }
        }

        [Fact]
        public void NoteAtTheTopEdgeTucksAwayWhenTheMouseIsElsewhere()
        {
            FrmNote frmNote = new FrmNote(NewNote("n1", "蓝", "边上"));
            AffairMain.IlstFrmNote.Add(frmNote);
            frmNote.Show();
            // Y of 2 puts the note against the top edge. X keeps it away from the cursor: 100
            // pixels to its right, or 0 when that would leave under 300 pixels to the screen edge.
            // With a width of 1920 and the cursor at 1700, 2000 exceeds 1920, so X is 0.
            frmNote.Location = new Point(Cursor.Position.X + 300 > Screen.PrimaryScreen.Bounds.Width ? 0 : Cursor.Position.X + 100, 2);
            TestHelper.Pump(400);

            // Once tucked away, only 5 pixels stay on screen, so a note 200 high ends with Top at
            // -195.
            Assert.Equal(5 - frmNote.Height, frmNote.Top);
        }

        [Fact]
        public void DeletedNoteIsRemovedFromTheSavedList()
        {
            AffairMain.IlstFrmNote.Add(new FrmNote(NewNote("n1", "黄", "留下")));
            FrmNote frmNote = new FrmNote(NewNote("n2", "黄", "删除"));
            AffairMain.IlstFrmNote.Add(frmNote);
            frmNote.Show();

            PictureBox pbClose = TestHelper.Find<PictureBox>(frmNote, "pb_close");
            // The close button must lie fully inside the note's width.
            Assert.True(pbClose.Right <= frmNote.Width);

            // Answers Yes to the confirmation box that clicking close raises.
            TestHelper.OnModal(delegate(Form objBox) { objBox.DialogResult = DialogResult.Yes; });
            TestHelper.Click(pbClose);

            // Deleting n2 removes it from both the saved list and the open note list, leaving only
            // n1.
            Assert.Equal("n1", MainFun.GetNoteList().Single().id);
            Assert.Equal("n1", AffairMain.IlstFrmNote.Single().TheNote.id);
        }
    }
}
