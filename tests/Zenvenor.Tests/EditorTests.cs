/*
 * Drives the server editor's WinForms controls: the state editor, its link and export dialogs, and
 * the packet property grid of FormMain. Each test points the static States.xml path into its own
 * temporary directory, while packets come from the Packets.xml next to the test assembly.
 * WhenShown handles modal dialogs by polling the open forms on a timer and acting once the wanted
 * one is visible. The modal loop pumps messages, so the timer fires while the click that opened
 * the dialog is still running. Private handlers are run through Call by reflection, and Dispose
 * disposes every shown form and deletes the directories the test created.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Serialization;
using Xunit;
using Zenvenor.Editor;
using Zenvenor.Mediator.Toolbox;
using Zenvenor.Mediator.XmlClasses;
using Zenvenor.StateEditor;
using Zenvenor.StateEditor.FormOption;
using Zenvenor.StateEditor.XmlObjects;

namespace Zenvenor.Tests
{
    /// <summary>Éditeur serveur sous Xvfb (DISPLAY), un test à la fois</summary>
    [Collection("WinForms")]
    public class EditorTests : IDisposable
    {
        /// <summary>
        /// A fresh directory per test under the temp path, named by a new GUID.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
        private readonly string packetsXml = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Packets.xml");
        private readonly List<Form> forms = new List<Form>();
        private string datas;

        public EditorTests()
        {
            // These paths are static, so each instance sets them again; the WinForms collection
            // keeps tests from running in parallel and overwriting each other's paths.
            UserControlStateEditor.XMLFilePathState = Path.Combine(dir, "States.xml");
            UserControlStateEditor.XMLFilePathPacket = packetsXml;
        }

        public void Dispose()
        {
            forms.ForEach(f => f.Dispose());
            Directory.Delete(dir, true);
            // datas is set only when the test called ShowMain.
            if (datas != null)
                Directory.Delete(datas, true);
        }

        /// <summary>La fenêtre telle que Program.Main la crée ; la première fois, le dossier datas/ voisin de celui du programme ne tient que le Packets.xml livré</summary>
        private FormMain ShowMain()
        {
            // Set only on the first call in a test, so a second ShowMain reuses whatever the first
            // window wrote there.
            if (datas == null)
            {
                // datas/ is a sibling of the startup directory; deleting States.xml and copying in
                // the shipped Packets.xml lets FormMain start without states.
                datas = Directory.CreateDirectory(Path.Combine(Directory.GetParent(Application.StartupPath).FullName, "datas")).FullName;
                File.Delete(Path.Combine(datas, "States.xml"));
                File.Copy(packetsXml, Path.Combine(datas, "Packets.xml"), true);
            }
            FormMain main = new FormMain();
            main.Show();
            // Lets the form handle its pending messages before the test looks at its controls.
            Application.DoEvents();
            forms.Add(main);
            return main;
        }

        private T Show<T>(T control) where T : Control
        {
            Form form = new Form();
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            forms.Add(form);
            return control;
        }

        private static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants; First throws when no control has the name.
            return (T)parent.Controls.Find(name, true).First();
        }

        private static void Call(object target, string method)
        {
            // Runs a non-public instance handler with a null sender and empty EventArgs, as if the
            // event had fired.
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, new object[] { null, EventArgs.Empty });
        }

        /// <summary>Agit sur le dialogue modal de type T (ou du type nommé) dès qu'il est ouvert</summary>
        private static void WhenShown<T>(Action<T> action, string typeName = null) where T : Form
        {
            // The WinForms timer ticks on the UI thread, so this check runs inside the dialog's
            // modal loop every 50 ms.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // typeName picks out a form by its class name when T is the base Form, as with
                // "MessageBoxForm".
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && (typeName == null || f.GetType().Name == typeName));
                if (form == null)
                    return;
                // Disposed before the action so that it cannot act on the same dialog twice.
                timer.Dispose();
                action(form);
            };
            timer.Start();
        }

        private UserControlStateEditor EditorWithLinkedStates(UserControlStateEditor editor)
        {
            // The editor must start without states.
            Assert.Empty(editor.Controls.OfType<BulleTexte>());
            Find<Button>(editor, "buttonAdd").PerformClick();
            Find<Button>(editor, "buttonAdd").PerformClick();
            BulleTexte[] states = editor.Controls.OfType<BulleTexte>().ToArray();
            Find<TextBox>(states[0], "textBoxTexte").Text = "Login";
            Find<TextBox>(states[1], "textBoxTexte").Text = "Play";
            states[1].Location = new System.Drawing.Point(100, 200);
            // Clicking the two states in turn makes them the link's ends; the reloaded link shows
            // Login as the father and Play as the child.
            Call(states[0], "Mouse_Click");
            Call(states[1], "Mouse_Click");

            Form dialog = null;
            // Registered before buttonLink is clicked, because that click blocks in the modal
            // dialog until this callback accepts it.
            WhenShown<FormOptionLinkRepresentation>(link =>
            {
                dialog = link;
                ListBox packets = Find<ListBox>(link, "listBoxPacketSelection");
                // The only packet offered is personnagehumain, which comes from Packets.xml.
                Assert.Equal(new object[] { "personnagehumain" }, packets.Items.Cast<object>());
                packets.SelectedIndex = 0;
                Find<Button>(link, "buttonAccept").PerformClick();
            });
            Find<Button>(editor, "buttonLink").PerformClick();
            // By the time PerformClick returns, the dialog must be closed and disposed.
            Assert.True(dialog.IsDisposed);
            return editor;
        }

        [Fact]
        public void Z7_LinkedStatesAreSavedOnTabChangeReloadedAndExported()
        {
            FormMain main = ShowMain();
            EditorWithLinkedStates(Find<UserControlStateEditor>(main, "userControlState"));
            // Switching tabs saves States.xml into datas/, which the second ShowMain reads back.
            Find<TabControl>(main, "tabControlMainForm").SelectedIndex = 1;

            UserControlStateEditor reloaded = Find<UserControlStateEditor>(ShowMain(), "userControlState");
            // The texts are sorted because the test does not depend on reload order.
            Assert.Equal(new[] { "Login", "Play" }, reloaded.Controls.OfType<BulleTexte>().Select(b => b.Modele.Texte).OrderBy(t => t));
            LinkRepresentation link = reloaded.Controls.OfType<LinkRepresentation>().Single();
            // The father, then the child, then the admitted packets.
            Assert.Equal(new[] { "Login", "Play", "personnagehumain" }, new[] { link.Modele.NamePere, link.Modele.NameFils }.Concat(link.Modele.AllPacketAdmited));

            string code = Export(reloaded);
            Assert.Contains("case states.Login :", code);
            Assert.Contains("Play_personnagehumain(ref actualState, ref packet, ref buffer);", code);
        }

        /// <summary>Le code que l'export de l'éditeur génère</summary>
        private static string Export(UserControlStateEditor editor)
        {
            // Two nested waits: once the generate dialog is up, the wait for the print dialog is
            // registered and buttonGenerate is clicked. The print callback takes the text and
            // closes both dialogs, which ends both modal loops.
            string code = null;
            Form[] dialogs = new Form[2];
            WhenShown<FormOptionGenerate>(generate =>
            {
                WhenShown<FormPrintGenerate>(print => { code = print.Texte; dialogs[1] = print; print.Close(); generate.Close(); });
                Find<Button>(generate, "buttonGenerate").PerformClick();
                dialogs[0] = generate;
            });
            Find<Button>(editor, "buttonExport").PerformClick();
            // Both dialogs must have been shown and closed; a slot still null fails here.
            Assert.All(dialogs, dialog => Assert.True(dialog.IsDisposed));
            return code;
        }

        [Fact]
        public void DoubleClickedLinkTakesTheEditedOptions()
        {
            UserControlStateEditor editor = EditorWithLinkedStates(Show(new UserControlStateEditor()));
            LinkRepresentation link = editor.Controls.OfType<LinkRepresentation>().Single();
            Form dialog = null;
            WhenShown<FormOptionLinkRepresentation>(option =>
            {
                dialog = option;
                // Choosing client sending in the options must show on the link's label once the
                // dialog is accepted.
                Find<RadioButton>(option, "radioButtonClientSending").Checked = true;
                Find<Button>(option, "buttonAccept").PerformClick();
            });

            Call(link, "Action_DoubleClick");

            Assert.Equal("Send by the client", Find<Label>(link, "labelTypePaquet").Text);
            Assert.True(dialog.IsDisposed);
        }

        [Fact]
        public void FailedAutosaveIsNotReportedAsSaved()
        {
            // The missing directory is never created, so writing States.xml there fails.
            UserControlStateEditor.XMLFilePathState = Path.Combine(dir, "missing", "States.xml");
            UserControlStateEditor editor = Show(new UserControlStateEditor());
            // The error message box is closed as soon as it appears.
            WhenShown<Form>(box => box.Close(), "MessageBoxForm");

            Call(editor, "timerSave_Tick");

            // The status strip must still read Launched rather than report a save.
            Assert.Equal("Launched", Find<StatusStrip>(editor, "statusStripContent").Items[0].Text);
        }

        [Fact]
        public void ExportedStateTakesThePacketsOfAllItsLinksBeforeRefusingOthers()
        {
            // Three states, Login, Lobby and Play, get GUIDs 1 to 3. Play (3) is the child of two
            // links: from Login admitting login and from Lobby admitting lobby.
            AllObjects states = new AllObjects();
            foreach (string name in new[] { "Login", "Lobby", "Play" })
                states.allBulesText.Add(new BulleTexteXml { Texte = name, GUID = states.allBulesText.Count + 1, GUIDLinks = { 10, 11 } });
            states.allLinks.Add(new LinkRepresentationXml { GUIDPere = 1, GUIDFils = 3, GUID = 10, AllPacketAdmited = { "login" } });
            states.allLinks.Add(new LinkRepresentationXml { GUIDPere = 2, GUIDFils = 3, GUID = 11, AllPacketAdmited = { "lobby" } });
            // Written straight to the States.xml path that the new editor loads.
            using (FileStream file = File.Create(UserControlStateEditor.XMLFilePathState))
                new XmlSerializer(typeof(AllObjects)).Serialize(file, states);

            // The export must cover both of Play's packets, the second as an else-if branch, with
            // a single throw for anything else.
            string code = Export(Show(new UserControlStateEditor()));

            Assert.Contains("else if(packet.Name == \"lobby\")", code);
            Assert.Single(Regex.Matches(code, "throw new Exception"));
        }

        [Fact]
        public void UnreadableStatesFileIsNotOverwritten()
        {
            // A truncated document that cannot be parsed on load; the box reporting it is closed
            // by the waiting callback.
            File.WriteAllText(UserControlStateEditor.XMLFilePathState, "<AllObjects><allBulesText>");
            WhenShown<Form>(box => box.Close(), "MessageBoxForm");
            UserControlStateEditor editor = Show(new UserControlStateEditor());

            // The save must leave the unreadable file as it was.
            editor.SaveState(null, null);

            Assert.Equal("<AllObjects><allBulesText>", File.ReadAllText(UserControlStateEditor.XMLFilePathState));
        }

        [Fact]
        public void LinkOfARemovedStateDisappearsOnTheNextPaint()
        {
            UserControlStateEditor editor = EditorWithLinkedStates(Show(new UserControlStateEditor()));
            Assert.Single(editor.Controls.OfType<LinkRepresentation>());

            // Selects the first state and deletes it.
            Call(editor.Controls.OfType<BulleTexte>().First(), "Mouse_Click");
            Find<Button>(editor, "buttonDelete").PerformClick();
            // Refresh forces a paint, and the paint is when the orphaned link must go.
            editor.Refresh();

            Assert.Single(editor.Controls.OfType<BulleTexte>());
            Assert.Empty(editor.Controls.OfType<LinkRepresentation>());
        }

        [Fact]
        public void Z8_PacketEditorShowsThePacketsAndSavesThemOnClosing()
        {
            FormMain main = ShowMain();
            Find<TabControl>(main, "tabControlMainForm").SelectedIndex = 1;
            // Lets the packet tab build its grid.
            Application.DoEvents();

            PropertyGrid grid = Find<PropertyGrid>(main, "propertyGridPackets");
            // The grid's selected object exposes the packet list through a Packets property.
            PropertyDescriptor packets = TypeDescriptor.GetProperties(grid.SelectedObject)["Packets"];
            XmlPacket packet = ((IList<XmlPacket>)packets.GetValue(grid.SelectedObject)).Single();
            Assert.Equal(new[] { "login", "password", "privilege" }, packet.Fields.Select(f => f.Name));
            // Renames privilege to rights; closing the main window must write this change to
            // datas/Packets.xml.
            packet.Fields[2].Name = "rights";
            main.Close();

            Assert.Equal("rights", XMLToolbox.XmlListPacketLoading(Path.Combine(datas, "Packets.xml")).Single().Fields[2].Name);
        }
    }
}
