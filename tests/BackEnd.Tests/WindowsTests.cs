using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using com.torrino.common;
using com.torrino.dlp;
using com.torrino.ui;
using com.torrino.web;
using net.zendera.windows;
using BackEnd.Tests.Support;
using Xunit;

namespace BackEnd.Tests
{
    public class WindowsTests
    {
        [Fact]
        public void MainWindowMenuShowsTheChosenLogInTheList()
        {
            using (var root = new TempRoot())
            {
                DLP.SetDefaultSkin(DLP.GeneralSettings.Language);
                LogWriter.PlayerLogs = new LogFile(5000);
                DLP.Player = new List<SharedPlayerChannel> { null };
                var form = new FrmMain();
                try
                {
                    form.Show();
                    Application.DoEvents();
                    var menu = (TreeView)Control(form, "TvwMenu");

                    LogWriter.WriteLine("zone1.zip downloaded", LogMode.Information, SourceThread.Downloader);
                    LogWriter.WriteLine("checked in", LogMode.Information, SourceThread.Server);
                    TreeNode downloads = All(menu.Nodes).First(n => n.Tag is string tag && new JavaScriptSerializer().Deserialize<DialogMenuItem>(tag).MenuType == DialogMenuType.DownloadLogs);
                    typeof(FrmMain).GetMethod("TvwMenu_NodeMouseClick", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(form, new object[] { menu, new TreeNodeMouseClickEventArgs(downloads, MouseButtons.Left, 1, 0, 0) });
                    var list = (ListView)Control(form, "LvwData");
                    var shown = list.Items.Cast<ListViewItem>().SelectMany(i => i.SubItems.Cast<ListViewItem.ListViewSubItem>()).Select(i => i.Text).ToList();

                    Assert.Contains(All(menu.Nodes), n => n.Text == DLP.Skin.Language.MainMenuPlayerSettingSystem);
                    Assert.Contains("zone1.zip downloaded", shown);
                    Assert.DoesNotContain("checked in", shown);
                }
                finally
                {
                    form.Close();
                    form.Dispose();
                    DLP.Player = null;
                }
            }
        }

        private static IEnumerable<TreeNode> All(TreeNodeCollection nodes)
        {
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(All(n.Nodes)));
        }

        [Theory]
        [InlineData(true, DialogResult.OK)]
        [InlineData(false, DialogResult.Cancel)]
        public void MessageBoxButtonsSetTheResult(bool ok, DialogResult expected)
        {
            using (var root = new TempRoot())
            {
                DLP.SetDefaultSkin(DLP.GeneralSettings.Language);
                using (var box = new FrmMessageBox { DialogTitle = "T", DialogCaption = "C" })
                {
                    box.Show();
                    var button = (Button)(ok ? box.AcceptButton : box.CancelButton);
                    button.PerformClick();

                    Assert.Equal(expected, box.DialogResult);
                    Assert.Equal(DLP.Skin.Language.GenericButtonOk, ((Button)box.AcceptButton).Text);
                }
            }
        }
            [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DownloadSettingsTestButtonAsksTheWebApi(bool answers)
        {
            using (var root = new TempRoot())
            using (var api = new ApiStandIn())
            {
                DLP.SetDefaultSkin(DLP.GeneralSettings.Language);
                LogWriter.PlayerLogs = new LogFile(5000);
                api.PointAt(DLP.DownloaderSettings);
                if (answers)
                    api.Put("v1/player/test", "true");
                using (var form = new FrmSettingsDownloads())
                {
                    form.Show();
                    var click = typeof(FrmSettingsDownloads).GetMethod("BtnTestConnection_Click", BindingFlags.NonPublic | BindingFlags.Instance);
                    var thread = new Thread(() => click.Invoke(form, new object[] { null, System.EventArgs.Empty })) { IsBackground = true };
                    thread.SetApartmentState(ApartmentState.STA);
                    thread.Start();
                    Form box = null;
                    for (int i = 0; i < 50 && box == null && thread.IsAlive; i++)
                    {
                        Thread.Sleep(100);
                        box = Application.OpenForms.Cast<Form>().ToList().FirstOrDefault(f => f.Text == "Test Proxy");
                    }
                    box?.Invoke((System.Action)box.Close);

                    Assert.True(thread.Join(5000));
                    Assert.Equal(answers, box != null);
                    Assert.Equal(!answers, LogWriter.PlayerLogs.Items.Exists(l => l.Message == "Test Connection Not found: v1/player/test"));
                }
            }
        }
            [Fact]
        public void GeneralSettingsDialogSavesToTheSettingsFile()
        {
            using (var root = new TempRoot())
            {
                DLP.SetDefaultSkin(DLP.GeneralSettings.Language);
                using (var form = new FrmSettingsGeneral())
                {
                    form.Show();
                    ((TextBox)Control(form, "TxtSiteName")).Text = "Lobby Bar";
                    ((Button)Control(form, "BtnOK")).PerformClick();

                    Assert.Equal(DialogResult.OK, form.DialogResult);
                    Assert.Equal("Lobby Bar", new com.torrino.config.GeneralSettings(root.Path).SiteName);
                    Assert.True(string.IsNullOrEmpty(new com.torrino.config.GeneralSettings(root.Path).LicenceKey));
                }
            }
        }

        private static Control Control(Form form, string name)
        {
            return (Control)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }
    }
}
