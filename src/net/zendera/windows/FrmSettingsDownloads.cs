/*
 * A borderless settings dialog that edits the downloader options held on DLP.DownloaderSettings:
 * the allowed download days and hours, proxy server, user and password, the web client mode, and a
 * speed limit kept inside the external downloader arguments. The constructor builds the controls
 * and applies the skin, and the Load event then copies the saved values into them. Each day and
 * hour label stores its allowed state only in its back color, which a click flips. OK turns the
 * controls back into settings, persists them with Write and closes. The close picture closes
 * without saving.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using com.torrino.common;
using com.torrino.dlp;
using com.torrino.web;

namespace net.zendera.windows
{
  public class FrmSettingsDownloads : Form
  {
    #region Constants

    /// <summary>
    /// Display text for the HttpRequest mode in CboWebMode. LoadSettings and SaveSettings map
    /// between these strings and WebClientMode by comparing the combo's Text.
    /// </summary>
    private const string WebModeHttp = "https";
    private const string WebModeCurl = "curl/ssl";
    /// <summary>
    /// Token searched for in the space-separated ExternalDownloaderArgs. The token that follows it
    /// holds the current rate, such as "256K".
    /// </summary>
    private const string WebModeCurlLimitRate = "--limit-rate";

    #endregion
    #region Fields

    /// <summary>
    /// The back color is the only record of a day or hour being allowed. SaveSettings compares each
    /// label against this exact color. The designer starts every day and hour label in ForestGreen,
    /// so every label begins as allowed.
    /// </summary>
    private readonly Color _allowedColor = Color.ForestGreen;
    /// <summary>
    /// Item1 is the rate number written as "&lt;Item1&gt;K" after "--limit-rate", and Item2 is the
    /// text shown in CboDownloadSpeed. The list position equals the combo index, so reordering
    /// entries changes which rate a saved index maps to. For example, index 3 saves as "64K".
    /// </summary>
    private readonly List<Tuple<int, string>> _downloadLimit = new List<Tuple<int, string>>
    {
      Tuple.Create(5, "40 kbps (very slow)") ,
      Tuple.Create(16, "128 kbps (slow)"),
      Tuple.Create(32, "256 kbps "),
      Tuple.Create(64, "512 kbps "),
      Tuple.Create(128, "1 Mbps "),
      Tuple.Create(256, "2 Mbps "),
      Tuple.Create(512, "4 Mbps "),
      Tuple.Create(1024, "10 Mbps "),
      Tuple.Create(10240, "<no limit>")
    };

    private readonly Color _notAllowedColor = Color.Red;
    #endregion
    public FrmSettingsDownloads()
    {
      // Controls must exist before SetSkinForView writes fonts, colors and texts into them.
      InitializeComponent();
      SetSkinForView();
    }

    private void FrmSettingsDownloads_Load(object sender, EventArgs e)
    {
      LoadSettings();
    }

    private void PicClose_Click(object sender, EventArgs e)
    {
      Close();
    }

    private void BtnOK_Click(object sender, EventArgs e)
    {
      SaveSettings();
      Close();
    }

    /// <summary>
    /// Any color other than _allowedColor counts as not allowed, so a first click on such a label
    /// makes it allowed.
    /// </summary>
    private void ToggleBackColor(Control control)
    {
      if (control.BackColor == _allowedColor)
      {
        control.BackColor = _notAllowedColor;
      }
      else
      {
        control.BackColor = _allowedColor;
      }
    }

    /// <summary>
    /// Applies skin fonts and colors and localized texts. If anything throws, the error is only
    /// logged, and the dialog still opens with the designer's defaults for whatever was not yet
    /// set.
    /// </summary>
    private void SetSkinForView()
    {
      try
      {
        UiHelper.SkinControl(lblTitle, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontHeading1);
        lblTitle.Text = DLP.Skin.Language.ContextMenuDownloadSettings.ToLower();

        UiHelper.SkinControl(LblDaysAllowed, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontHeading1);
        LblDaysAllowed.Text = DLP.Skin.Language.SettingsDownloadsDaysAllowed;

        UiHelper.SkinControl(LblHoursAllowed, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontHeading1);
        LblHoursAllowed.Text = DLP.Skin.Language.SettingsDownloadsHoursAllowed;

        UiHelper.SkinControl(LblProxyServerPort, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontHeading1);
        LblProxyServerPort.Text = DLP.Skin.Language.SettingsDownloadsProxyServer;

        UiHelper.SkinControl(LblProxyDomainUser, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontHeading1);
        LblProxyDomainUser.Text = DLP.Skin.Language.SettingsDownloadsProxyUser;

        UiHelper.SkinControl(LblProxyPassword, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1), DLP.Skin.FontHeading1);
        LblProxyPassword.Text = DLP.Skin.Language.SettingsDownloadsProxyPassword;

        btnOK.Text = DLP.Skin.Language.GenericButtonOk;
        BtnTestConnection.Text = DLP.Skin.Language.GenericButtonTest;
        
        UiHelper.SkinButton(btnOK, UiHelper.UiFromSkinColor(DLP.Skin.ButtonForegroundColor1), UiHelper.UiFromSkinColor(DLP.Skin.ButtonBackgroundColor1), DLP.Skin.FontButton1);

        PicDivider.BackColor = UiHelper.UiFromSkinColor(DLP.Skin.HighlightColor1);
        BackColor = UiHelper.UiFromSkinColor(DLP.Skin.BackgroundColor1);
      }
      catch (Exception ex)
      {
        LogWriter.WriteLine("SetSkinForView " + ex.Message, LogMode.Error, SourceThread.Ui);
      }
    }

    /// <summary>
    /// Runs from the Load event, after the constructor has skinned the form. Any exception is
    /// logged, and the controls not yet filled keep their designer values.
    /// </summary>
    private void LoadSettings()
    {
      try
      {
        CboDownloadSpeed.Items.Clear();
        foreach (var limit in _downloadLimit)
        {
          CboDownloadSpeed.Items.Add(limit.Item2);
        }
        // Index 7 is the "10 Mbps " entry. The combo opens on it when the saved rate after
        // "--limit-rate" matches no entry in _downloadLimit.
        CboDownloadSpeed.SelectedIndex = 7;
        // A null args string becomes one empty token. The loop stops one before the end, so args[i
        // + 1] always exists.
        var savedArgs = (DLP.DownloaderSettings.ExternalDownloaderArgs ?? "").Split(' ');
        for (var i = 0; i < savedArgs.Length - 1; i++)
        {
          if (savedArgs[i] == WebModeCurlLimitRate)
          {
            var savedRate = savedArgs[i + 1];
            // The match is exact text. For example, "--limit-rate 256K" finds Item1 256 at index 5
            // ("2 Mbps "), while "256k" or "300K" match nothing and leave the index at 7.
            var savedIndex = _downloadLimit.FindIndex(l => l.Item1 + "K" == savedRate);
            if (savedIndex >= 0)
            {
              CboDownloadSpeed.SelectedIndex = savedIndex;
            }
          }
        }

        CboWebMode.Items.Clear();
        CboWebMode.Items.Add(WebModeHttp);
        CboWebMode.Items.Add(WebModeCurl);
       
        // Any mode other than Curl is shown as "https".
        if (DLP.DownloaderSettings.WebServiceMode == WebClientMode.Curl)
        {
          CboWebMode.Text = WebModeCurl;
          CboDownloadSpeed.Enabled = true;
        }
        else
        {
          CboWebMode.Text = WebModeHttp;
          CboDownloadSpeed.Enabled = false;  // speed limmit only aplicable with Curl web mode
        }
        

        // DayNames starts with Sunday at index 0. Indexes 1 to 6 therefore give LblD1 to LblD6
        // Monday through Saturday, and index 0 goes to LblD7, matching the mon..sun token order
        // used below.
        LblD1.Text = CultureInfo.CurrentCulture.DateTimeFormat.DayNames[1];
        LblD2.Text = CultureInfo.CurrentCulture.DateTimeFormat.DayNames[2];
        LblD3.Text = CultureInfo.CurrentCulture.DateTimeFormat.DayNames[3];
        LblD4.Text = CultureInfo.CurrentCulture.DateTimeFormat.DayNames[4];
        LblD5.Text = CultureInfo.CurrentCulture.DateTimeFormat.DayNames[5];
        LblD6.Text = CultureInfo.CurrentCulture.DateTimeFormat.DayNames[6];
        LblD7.Text = CultureInfo.CurrentCulture.DateTimeFormat.DayNames[0];

        // A substring test on the saved comma-separated text. With "mon,wed", LblD2 turns red.
        // Labels are only ever turned red here, because the designer already made all of them
        // green.
        if (!DLP.DownloaderSettings.AllowedDownloadDays.Contains("mon"))
        {
          LblD1.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadDays.Contains("tue"))
        {
          LblD2.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadDays.Contains("wed"))
        {
          LblD3.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadDays.Contains("thu"))
        {
          LblD4.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadDays.Contains("fri"))
        {
          LblD5.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadDays.Contains("sat"))
        {
          LblD6.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadDays.Contains("sun"))
        {
          LblD7.BackColor = _notAllowedColor;
        }

        // Hour tokens are two digits, "00" to "23", matching the texts written by SaveSettings,
        // and LblH0..LblH23 map one-to-one.
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("00"))
        {
          LblH0.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("01"))
        {
          LblH1.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("02"))
        {
          LblH2.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("03"))
        {
          LblH3.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("04"))
        {
          LblH4.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("05"))
        {
          LblH5.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("06"))
        {
          LblH6.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("07"))
        {
          LblH7.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("08"))
        {
          LblH8.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("09"))
        {
          LblH9.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("10"))
        {
          LblH10.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("11"))
        {
          LblH11.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("12"))
        {
          LblH12.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("13"))
        {
          LblH13.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("14"))
        {
          LblH14.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("15"))
        {
          LblH15.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("16"))
        {
          LblH16.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("17"))
        {
          LblH17.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("18"))
        {
          LblH18.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("19"))
        {
          LblH19.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("20"))
        {
          LblH20.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("21"))
        {
          LblH21.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("22"))
        {
          LblH22.BackColor = _notAllowedColor;
        }
        if (!DLP.DownloaderSettings.AllowedDownloadHours.Contains("23"))
        {
          LblH23.BackColor = _notAllowedColor;
        }

        // Proxy fields are copied as stored, with no parsing of the server:port text.
        TxtProxyServerPort.Text = DLP.DownloaderSettings.ProxyServer;
        TxtProxyDomainUser.Text = DLP.DownloaderSettings.ProxyUser;
        TxtProxyPassword.Text = DLP.DownloaderSettings.Password;
      }
      catch (Exception ex)
      {
        LogWriter.WriteLine("LoadSettings " + ex.Message, LogMode.Error, SourceThread.Ui);
      }
    }

    /// <summary>
    /// Writes the in-memory settings field by field and then persists them. An exception part way
    /// through is logged, and any fields already assigned stay changed in memory even though Write
    /// was not reached.
    /// </summary>
    private void SaveSettings()
    {
      try
      {
        // Builds the allowed days in fixed mon..sun order. For example, everything but Sunday
        // gives "mon,tue,wed,thu,fri,sat," and the trailing comma is trimmed below. No allowed
        // days gives an empty string.
        var days = "";
        if (LblD1.BackColor == _allowedColor)
        {
          days = days + "mon,";
        }
        if (LblD2.BackColor == _allowedColor)
        {
          days = days + "tue,";
        }
        if (LblD3.BackColor == _allowedColor)
        {
          days = days + "wed,";
        }
        if (LblD4.BackColor == _allowedColor)
        {
          days = days + "thu,";
        }
        if (LblD5.BackColor == _allowedColor)
        {
          days = days + "fri,";
        }
        if (LblD6.BackColor == _allowedColor)
        {
          days = days + "sat,";
        }
        if (LblD7.BackColor == _allowedColor)
        {
          // "sun" is appended with no comma because it is always last. The EndsWith trim handles
          // the case where Sunday is off.
          days = days + "sun";
        }
        if (days.EndsWith(","))
        {
          days = days.Substring(0, days.Length - 1);
        }

        // Same scheme as the days. For example, only LblH9 and LblH10 green gives "09,10," trimmed
        // to "09,10".
        var hours = "";
        if (LblH0.BackColor == _allowedColor)
        {
          hours = hours + "00,";
        }
        if (LblH1.BackColor == _allowedColor)
        {
          hours = hours + "01,";
        }
        if (LblH2.BackColor == _allowedColor)
        {
          hours = hours + "02,";
        }
        if (LblH3.BackColor == _allowedColor)
        {
          hours = hours + "03,";
        }
        if (LblH4.BackColor == _allowedColor)
        {
          hours = hours + "04,";
        }
        if (LblH5.BackColor == _allowedColor)
        {
          hours = hours + "05,";
        }
        if (LblH6.BackColor == _allowedColor)
        {
          hours = hours + "06,";
        }
        if (LblH7.BackColor == _allowedColor)
        {
          hours = hours + "07,";
        }
        if (LblH8.BackColor == _allowedColor)
        {
          hours = hours + "08,";
        }
        if (LblH9.BackColor == _allowedColor)
        {
          hours = hours + "09,";
        }
        if (LblH10.BackColor == _allowedColor)
        {
          hours = hours + "10,";
        }
        if (LblH11.BackColor == _allowedColor)
        {
          hours = hours + "11,";
        }
        if (LblH12.BackColor == _allowedColor)
        {
          hours = hours + "12,";
        }
        if (LblH13.BackColor == _allowedColor)
        {
          hours = hours + "13,";
        }
        if (LblH14.BackColor == _allowedColor)
        {
          hours = hours + "14,";
        }
        if (LblH15.BackColor == _allowedColor)
        {
          hours = hours + "15,";
        }
        if (LblH16.BackColor == _allowedColor)
        {
          hours = hours + "16,";
        }
        if (LblH17.BackColor == _allowedColor)
        {
          hours = hours + "17,";
        }
        if (LblH18.BackColor == _allowedColor)
        {
          hours = hours + "18,";
        }
        if (LblH19.BackColor == _allowedColor)
        {
          hours = hours + "19,";
        }
        if (LblH20.BackColor == _allowedColor)
        {
          hours = hours + "20,";
        }
        if (LblH21.BackColor == _allowedColor)
        {
          hours = hours + "21,";
        }
        if (LblH22.BackColor == _allowedColor)
        {
          hours = hours + "22,";
        }
        if (LblH23.BackColor == _allowedColor)
        {
          hours = hours + "23,";
        }
        if (hours.EndsWith(","))
        {
          hours = hours.Substring(0, hours.Length - 1);
        }

        DLP.DownloaderSettings.AllowedDownloadDays = days;
        DLP.DownloaderSettings.AllowedDownloadHours = hours;

        DLP.DownloaderSettings.ProxyServer = TxtProxyServerPort.Text;
        DLP.DownloaderSettings.ProxyUser = TxtProxyDomainUser.Text;
        DLP.DownloaderSettings.Password = TxtProxyPassword.Text;

        // The speed choice is written into the args only in Curl mode. In https mode the existing
        // args, and any rate already in them, are left as they were.
        if (CboWebMode.Text == WebModeCurl)
        {
          DLP.DownloaderSettings.WebServiceMode = WebClientMode.Curl;
          // SetCurlArgs catches its own exceptions, so Write below still runs if the args update
          // fails.
          SetCurlArgs();
        }
        else
        {
          DLP.DownloaderSettings.WebServiceMode = WebClientMode.HttpRequest;
        }
        
        
        // Persists everything assigned above to the application path.
        DLP.DownloaderSettings.Write(DLP.GeneralSettings.ApplicationPath);
      }
      catch (Exception ex)
      {
        LogWriter.WriteLine("SaveSettings " + ex.Message, LogMode.Error, SourceThread.Ui);
      }
    }

    /// <summary>
    /// Wired to the Click of every day and hour label in InitializeComponent, so sender is always
    /// one of those labels.
    /// </summary>
    private void ToggleColor_Click(object sender, EventArgs e)
    {
      ToggleBackColor((Control)sender);
    }

    /// <summary>
    /// Finds the rate after the last "--limit-rate" token and replaces that text with the rate of
    /// the selected speed entry. For example, "--limit-rate 64K" with index 6 selected becomes
    /// "--limit-rate 512K". Replace acts on every occurrence of the old rate text anywhere in the
    /// args string.
    /// </summary>
    private void SetCurlArgs()
    {
      try
      {
        //zap current setting
        string currSpeed = "";
        var args = DLP.DownloaderSettings.ExternalDownloaderArgs.Split(' ');
        for (var i = 0; i < args.Length; i++)
        {
          if (args[i] == WebModeCurlLimitRate)
          {
            currSpeed = args[i + 1];
          }
        }

        // SelectedIndex indexes _downloadLimit directly, which relies on the combo items having
        // been filled in list order by LoadSettings.
        DLP.DownloaderSettings.ExternalDownloaderArgs = DLP.DownloaderSettings.ExternalDownloaderArgs.Replace(currSpeed,
                                                                                 _downloadLimit[CboDownloadSpeed.
                                                                                                  SelectedIndex].Item1 +
                                                                                 "K");
      }
      catch (Exception ex)
      {
        LogWriter.WriteLine("SetCurlArgs " + ex.Message, LogMode.Error, SourceThread.Ui);
      }
    }
    /// <summary>
    /// Keeps the speed combo enabled only while Curl is chosen, matching the rule LoadSettings
    /// applies at open.
    /// </summary>
    private void CboWebMode_SelectedIndexChanged(object sender, EventArgs e)
    {
      //web mode changed
      if (CboWebMode.Text == WebModeCurl)
      {
        CboDownloadSpeed.Enabled = true;
      }
      else
      {
        CboDownloadSpeed.Enabled = false;
      }
    }

    private void BtnTestConnection_Click(object sender, EventArgs e)
    {
      try
      {
        // Builds the client from DLP.DownloaderSettings as it currently stands, so proxy text
        // edited in this dialog but not yet saved with OK is not part of the test. The object
        // initializer sets WebServiceMode to HttpRequest on the client's AppSettings before Test
        // runs.
        var testProxy = new WebApiClientPlayer(DLP.DownloaderSettings, SourceThread.Ui)
                             {
                               AppSettings = { WebServiceMode = WebClientMode.HttpRequest }
                             }.Test();

        // Only a true result shows a message. A false result shows nothing, and exceptions go to
        // the log.
        if (testProxy)
        {
          MessageBox.Show("Proxy Test Returned True", "Test Proxy", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
      }
      catch (Exception ex)
      {
        LogWriter.WriteLine("Test Connection " + ex.Message, LogMode.Error, SourceThread.Ui);
      }
    }

    #region Designer

    private IContainer components;
    private Label lblTitle;
    private PictureBox PicDivider;
    private Label LblDaysAllowed;
    private Label LblHoursAllowed;
    private Label LblD1;
    private Label LblD2;
    private Label LblD3;
    private Label LblD4;
    private Label LblD5;
    private Label LblD6;
    private Label LblD7;
    private Label LblH0;
    private Label LblH1;
    private Label LblH2;
    private Label LblH3;
    private Label LblH4;
    private Label LblH5;
    private Label LblH6;
    private Label LblH7;
    private Label LblH8;
    private Label LblH9;
    private Label LblH10;
    private Label LblH11;
    private Label LblH12;
    private Label LblH23;
    private Label LblH22;
    private Label LblH21;
    private Label LblH20;
    private Label LblH19;
    private Label LblH18;
    private Label LblH17;
    private Label LblH16;
    private Label LblH15;
    private Label LblH14;
    private Label LblH13;
    private Label LblProxyServerPort;
    private TextBox TxtProxyServerPort;
    private TextBox TxtProxyDomainUser;
    private Label LblProxyDomainUser;
    private TextBox TxtProxyPassword;
    private Label LblProxyPassword;
    private PictureBox PicClose;
    private Button btnOK;
    private ComboBox CboWebMode;
    private Label LblWebMode;
    private ComboBox CboDownloadSpeed;
    private Label LblLimitSpeed;
    private Button BtnTestConnection;

    /// <summary>
    /// Releases the designer component container, then lets Form release its controls and handle.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and places every control. Days sit in one row, and hours sit in two rows of twelve,
    /// 00–11 and 12–23. Day and hour labels start ForestGreen with their Click wired to
    /// ToggleColor_Click, and the short day texts here are overwritten by culture names in
    /// LoadSettings.
    /// </summary>
    private void InitializeComponent()
    {
      var resources = new ComponentResourceManager(typeof(FrmSettingsDownloads));
      this.lblTitle = new Label();
      this.PicDivider = new PictureBox();
      this.LblDaysAllowed = new Label();
      this.LblHoursAllowed = new Label();
      this.LblD1 = new Label();
      this.LblD2 = new Label();
      this.LblD3 = new Label();
      this.LblD4 = new Label();
      this.LblD5 = new Label();
      this.LblD6 = new Label();
      this.LblD7 = new Label();
      this.LblH0 = new Label();
      this.LblH1 = new Label();
      this.LblH2 = new Label();
      this.LblH3 = new Label();
      this.LblH4 = new Label();
      this.LblH5 = new Label();
      this.LblH6 = new Label();
      this.LblH7 = new Label();
      this.LblH8 = new Label();
      this.LblH9 = new Label();
      this.LblH10 = new Label();
      this.LblH11 = new Label();
      this.LblH12 = new Label();
      this.LblH23 = new Label();
      this.LblH22 = new Label();
      this.LblH21 = new Label();
      this.LblH20 = new Label();
      this.LblH19 = new Label();
      this.LblH18 = new Label();
      this.LblH17 = new Label();
      this.LblH16 = new Label();
      this.LblH15 = new Label();
      this.LblH14 = new Label();
      this.LblH13 = new Label();
      this.LblProxyServerPort = new Label();
      this.TxtProxyServerPort = new TextBox();
      this.TxtProxyDomainUser = new TextBox();
      this.LblProxyDomainUser = new Label();
      this.TxtProxyPassword = new TextBox();
      this.LblProxyPassword = new Label();
      this.PicClose = new PictureBox();
      this.btnOK = new Button();
      this.CboWebMode = new ComboBox();
      this.LblWebMode = new Label();
      this.CboDownloadSpeed = new ComboBox();
      this.LblLimitSpeed = new Label();
      this.BtnTestConnection = new Button();
      ((ISupportInitialize)(this.PicDivider)).BeginInit();
      ((ISupportInitialize)(this.PicClose)).BeginInit();
      this.SuspendLayout();
      // 
      // lblTitle
      // 
      this.lblTitle.AutoSize = true;
      this.lblTitle.BackColor = Color.Transparent;
      this.lblTitle.Font = new Font("Arial", 18F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.lblTitle.ForeColor = Color.WhiteSmoke;
      this.lblTitle.Location = new Point(11, 11);
      this.lblTitle.Margin = new Padding(2, 0, 2, 0);
      this.lblTitle.Name = "lblTitle";
      this.lblTitle.Size = new Size(128, 27);
      this.lblTitle.TabIndex = 67;
      this.lblTitle.Text = "downloads";
      this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // PicDivider
      // 
      this.PicDivider.BackColor = Color.FromArgb(51, 211, 250);
      this.PicDivider.Location = new Point(0, 60);
      this.PicDivider.Name = "PicDivider";
      this.PicDivider.Size = new Size(640, 2);
      this.PicDivider.TabIndex = 66;
      this.PicDivider.TabStop = false;
      // 
      // LblDaysAllowed
      // 
      this.LblDaysAllowed.AutoSize = true;
      this.LblDaysAllowed.BackColor = Color.Transparent;
      this.LblDaysAllowed.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblDaysAllowed.ForeColor = Color.White;
      this.LblDaysAllowed.Location = new Point(15, 87);
      this.LblDaysAllowed.Margin = new Padding(2, 0, 2, 0);
      this.LblDaysAllowed.Name = "LblDaysAllowed";
      this.LblDaysAllowed.Size = new Size(74, 14);
      this.LblDaysAllowed.TabIndex = 68;
      this.LblDaysAllowed.Text = "Days Allowed";
      this.LblDaysAllowed.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // LblHoursAllowed
      // 
      this.LblHoursAllowed.AutoSize = true;
      this.LblHoursAllowed.BackColor = Color.Transparent;
      this.LblHoursAllowed.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblHoursAllowed.ForeColor = Color.White;
      this.LblHoursAllowed.Location = new Point(11, 142);
      this.LblHoursAllowed.Margin = new Padding(2, 0, 2, 0);
      this.LblHoursAllowed.Name = "LblHoursAllowed";
      this.LblHoursAllowed.Size = new Size(78, 14);
      this.LblHoursAllowed.TabIndex = 69;
      this.LblHoursAllowed.Text = "Hours Allowed";
      this.LblHoursAllowed.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // LblD1
      // 
      this.LblD1.BackColor = Color.ForestGreen;
      this.LblD1.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblD1.ForeColor = Color.White;
      this.LblD1.Location = new Point(13, 104);
      this.LblD1.Margin = new Padding(2, 0, 2, 0);
      this.LblD1.Name = "LblD1";
      this.LblD1.Size = new Size(37, 14);
      this.LblD1.TabIndex = 70;
      this.LblD1.Text = "mon";
      this.LblD1.TextAlign = ContentAlignment.MiddleCenter;
      this.LblD1.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblD2
      // 
      this.LblD2.BackColor = Color.ForestGreen;
      this.LblD2.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblD2.ForeColor = Color.White;
      this.LblD2.Location = new Point(54, 104);
      this.LblD2.Margin = new Padding(2, 0, 2, 0);
      this.LblD2.Name = "LblD2";
      this.LblD2.Size = new Size(37, 14);
      this.LblD2.TabIndex = 71;
      this.LblD2.Text = "tue";
      this.LblD2.TextAlign = ContentAlignment.MiddleCenter;
      this.LblD2.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblD3
      // 
      this.LblD3.BackColor = Color.ForestGreen;
      this.LblD3.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblD3.ForeColor = Color.White;
      this.LblD3.Location = new Point(95, 104);
      this.LblD3.Margin = new Padding(2, 0, 2, 0);
      this.LblD3.Name = "LblD3";
      this.LblD3.Size = new Size(37, 14);
      this.LblD3.TabIndex = 72;
      this.LblD3.Text = "wed";
      this.LblD3.TextAlign = ContentAlignment.MiddleCenter;
      this.LblD3.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblD4
      // 
      this.LblD4.BackColor = Color.ForestGreen;
      this.LblD4.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblD4.ForeColor = Color.White;
      this.LblD4.Location = new Point(136, 104);
      this.LblD4.Margin = new Padding(2, 0, 2, 0);
      this.LblD4.Name = "LblD4";
      this.LblD4.Size = new Size(37, 14);
      this.LblD4.TabIndex = 73;
      this.LblD4.Text = "thu";
      this.LblD4.TextAlign = ContentAlignment.MiddleCenter;
      this.LblD4.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblD5
      // 
      this.LblD5.BackColor = Color.ForestGreen;
      this.LblD5.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblD5.ForeColor = Color.White;
      this.LblD5.Location = new Point(177, 104);
      this.LblD5.Margin = new Padding(2, 0, 2, 0);
      this.LblD5.Name = "LblD5";
      this.LblD5.Size = new Size(37, 14);
      this.LblD5.TabIndex = 74;
      this.LblD5.Text = "fri";
      this.LblD5.TextAlign = ContentAlignment.MiddleCenter;
      this.LblD5.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblD6
      // 
      this.LblD6.BackColor = Color.ForestGreen;
      this.LblD6.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblD6.ForeColor = Color.White;
      this.LblD6.Location = new Point(218, 104);
      this.LblD6.Margin = new Padding(2, 0, 2, 0);
      this.LblD6.Name = "LblD6";
      this.LblD6.Size = new Size(37, 14);
      this.LblD6.TabIndex = 75;
      this.LblD6.Text = "sat";
      this.LblD6.TextAlign = ContentAlignment.MiddleCenter;
      this.LblD6.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblD7
      // 
      this.LblD7.BackColor = Color.ForestGreen;
      this.LblD7.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblD7.ForeColor = Color.White;
      this.LblD7.Location = new Point(259, 104);
      this.LblD7.Margin = new Padding(2, 0, 2, 0);
      this.LblD7.Name = "LblD7";
      this.LblD7.Size = new Size(37, 14);
      this.LblD7.TabIndex = 76;
      this.LblD7.Text = "sun";
      this.LblD7.TextAlign = ContentAlignment.MiddleCenter;
      this.LblD7.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH0
      // 
      this.LblH0.BackColor = Color.ForestGreen;
      this.LblH0.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH0.ForeColor = Color.White;
      this.LblH0.Location = new Point(13, 159);
      this.LblH0.Margin = new Padding(2, 0, 2, 0);
      this.LblH0.Name = "LblH0";
      this.LblH0.Size = new Size(20, 14);
      this.LblH0.TabIndex = 77;
      this.LblH0.Text = "00";
      this.LblH0.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH0.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH1
      // 
      this.LblH1.BackColor = Color.ForestGreen;
      this.LblH1.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH1.ForeColor = Color.White;
      this.LblH1.Location = new Point(37, 159);
      this.LblH1.Margin = new Padding(2, 0, 2, 0);
      this.LblH1.Name = "LblH1";
      this.LblH1.Size = new Size(20, 14);
      this.LblH1.TabIndex = 78;
      this.LblH1.Text = "01";
      this.LblH1.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH1.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH2
      // 
      this.LblH2.BackColor = Color.ForestGreen;
      this.LblH2.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH2.ForeColor = Color.White;
      this.LblH2.Location = new Point(61, 159);
      this.LblH2.Margin = new Padding(2, 0, 2, 0);
      this.LblH2.Name = "LblH2";
      this.LblH2.Size = new Size(20, 14);
      this.LblH2.TabIndex = 79;
      this.LblH2.Text = "02";
      this.LblH2.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH2.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH3
      // 
      this.LblH3.BackColor = Color.ForestGreen;
      this.LblH3.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH3.ForeColor = Color.White;
      this.LblH3.Location = new Point(85, 159);
      this.LblH3.Margin = new Padding(2, 0, 2, 0);
      this.LblH3.Name = "LblH3";
      this.LblH3.Size = new Size(20, 14);
      this.LblH3.TabIndex = 80;
      this.LblH3.Text = "03";
      this.LblH3.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH3.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH4
      // 
      this.LblH4.BackColor = Color.ForestGreen;
      this.LblH4.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH4.ForeColor = Color.White;
      this.LblH4.Location = new Point(109, 159);
      this.LblH4.Margin = new Padding(2, 0, 2, 0);
      this.LblH4.Name = "LblH4";
      this.LblH4.Size = new Size(20, 14);
      this.LblH4.TabIndex = 81;
      this.LblH4.Text = "04";
      this.LblH4.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH4.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH5
      // 
      this.LblH5.BackColor = Color.ForestGreen;
      this.LblH5.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH5.ForeColor = Color.White;
      this.LblH5.Location = new Point(133, 159);
      this.LblH5.Margin = new Padding(2, 0, 2, 0);
      this.LblH5.Name = "LblH5";
      this.LblH5.Size = new Size(20, 14);
      this.LblH5.TabIndex = 82;
      this.LblH5.Text = "05";
      this.LblH5.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH5.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH6
      // 
      this.LblH6.BackColor = Color.ForestGreen;
      this.LblH6.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH6.ForeColor = Color.White;
      this.LblH6.Location = new Point(157, 159);
      this.LblH6.Margin = new Padding(2, 0, 2, 0);
      this.LblH6.Name = "LblH6";
      this.LblH6.Size = new Size(20, 14);
      this.LblH6.TabIndex = 83;
      this.LblH6.Text = "06";
      this.LblH6.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH6.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH7
      // 
      this.LblH7.BackColor = Color.ForestGreen;
      this.LblH7.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH7.ForeColor = Color.White;
      this.LblH7.Location = new Point(181, 159);
      this.LblH7.Margin = new Padding(2, 0, 2, 0);
      this.LblH7.Name = "LblH7";
      this.LblH7.Size = new Size(20, 14);
      this.LblH7.TabIndex = 84;
      this.LblH7.Text = "07";
      this.LblH7.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH7.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH8
      // 
      this.LblH8.BackColor = Color.ForestGreen;
      this.LblH8.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH8.ForeColor = Color.White;
      this.LblH8.Location = new Point(205, 159);
      this.LblH8.Margin = new Padding(2, 0, 2, 0);
      this.LblH8.Name = "LblH8";
      this.LblH8.Size = new Size(20, 14);
      this.LblH8.TabIndex = 85;
      this.LblH8.Text = "08";
      this.LblH8.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH8.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH9
      // 
      this.LblH9.BackColor = Color.ForestGreen;
      this.LblH9.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH9.ForeColor = Color.White;
      this.LblH9.Location = new Point(229, 159);
      this.LblH9.Margin = new Padding(2, 0, 2, 0);
      this.LblH9.Name = "LblH9";
      this.LblH9.Size = new Size(20, 14);
      this.LblH9.TabIndex = 86;
      this.LblH9.Text = "09";
      this.LblH9.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH9.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH10
      // 
      this.LblH10.BackColor = Color.ForestGreen;
      this.LblH10.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH10.ForeColor = Color.White;
      this.LblH10.Location = new Point(253, 159);
      this.LblH10.Margin = new Padding(2, 0, 2, 0);
      this.LblH10.Name = "LblH10";
      this.LblH10.Size = new Size(20, 14);
      this.LblH10.TabIndex = 87;
      this.LblH10.Text = "10";
      this.LblH10.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH10.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH11
      // 
      this.LblH11.BackColor = Color.ForestGreen;
      this.LblH11.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH11.ForeColor = Color.White;
      this.LblH11.Location = new Point(277, 159);
      this.LblH11.Margin = new Padding(2, 0, 2, 0);
      this.LblH11.Name = "LblH11";
      this.LblH11.Size = new Size(20, 14);
      this.LblH11.TabIndex = 88;
      this.LblH11.Text = "11";
      this.LblH11.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH11.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH12
      // 
      this.LblH12.BackColor = Color.ForestGreen;
      this.LblH12.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH12.ForeColor = Color.White;
      this.LblH12.Location = new Point(13, 178);
      this.LblH12.Margin = new Padding(2, 0, 2, 0);
      this.LblH12.Name = "LblH12";
      this.LblH12.Size = new Size(20, 14);
      this.LblH12.TabIndex = 89;
      this.LblH12.Text = "12";
      this.LblH12.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH12.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH23
      // 
      this.LblH23.BackColor = Color.ForestGreen;
      this.LblH23.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH23.ForeColor = Color.White;
      this.LblH23.Location = new Point(277, 178);
      this.LblH23.Margin = new Padding(2, 0, 2, 0);
      this.LblH23.Name = "LblH23";
      this.LblH23.Size = new Size(20, 14);
      this.LblH23.TabIndex = 100;
      this.LblH23.Text = "23";
      this.LblH23.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH23.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH22
      // 
      this.LblH22.BackColor = Color.ForestGreen;
      this.LblH22.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH22.ForeColor = Color.White;
      this.LblH22.Location = new Point(253, 178);
      this.LblH22.Margin = new Padding(2, 0, 2, 0);
      this.LblH22.Name = "LblH22";
      this.LblH22.Size = new Size(20, 14);
      this.LblH22.TabIndex = 99;
      this.LblH22.Text = "22";
      this.LblH22.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH22.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH21
      // 
      this.LblH21.BackColor = Color.ForestGreen;
      this.LblH21.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH21.ForeColor = Color.White;
      this.LblH21.Location = new Point(229, 178);
      this.LblH21.Margin = new Padding(2, 0, 2, 0);
      this.LblH21.Name = "LblH21";
      this.LblH21.Size = new Size(20, 14);
      this.LblH21.TabIndex = 98;
      this.LblH21.Text = "21";
      this.LblH21.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH21.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH20
      // 
      this.LblH20.BackColor = Color.ForestGreen;
      this.LblH20.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH20.ForeColor = Color.White;
      this.LblH20.Location = new Point(205, 178);
      this.LblH20.Margin = new Padding(2, 0, 2, 0);
      this.LblH20.Name = "LblH20";
      this.LblH20.Size = new Size(20, 14);
      this.LblH20.TabIndex = 97;
      this.LblH20.Text = "20";
      this.LblH20.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH20.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH19
      // 
      this.LblH19.BackColor = Color.ForestGreen;
      this.LblH19.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH19.ForeColor = Color.White;
      this.LblH19.Location = new Point(181, 178);
      this.LblH19.Margin = new Padding(2, 0, 2, 0);
      this.LblH19.Name = "LblH19";
      this.LblH19.Size = new Size(20, 14);
      this.LblH19.TabIndex = 96;
      this.LblH19.Text = "19";
      this.LblH19.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH19.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH18
      // 
      this.LblH18.BackColor = Color.ForestGreen;
      this.LblH18.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH18.ForeColor = Color.White;
      this.LblH18.Location = new Point(157, 178);
      this.LblH18.Margin = new Padding(2, 0, 2, 0);
      this.LblH18.Name = "LblH18";
      this.LblH18.Size = new Size(20, 14);
      this.LblH18.TabIndex = 95;
      this.LblH18.Text = "18";
      this.LblH18.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH18.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH17
      // 
      this.LblH17.BackColor = Color.ForestGreen;
      this.LblH17.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH17.ForeColor = Color.White;
      this.LblH17.Location = new Point(133, 178);
      this.LblH17.Margin = new Padding(2, 0, 2, 0);
      this.LblH17.Name = "LblH17";
      this.LblH17.Size = new Size(20, 14);
      this.LblH17.TabIndex = 94;
      this.LblH17.Text = "17";
      this.LblH17.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH17.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH16
      // 
      this.LblH16.BackColor = Color.ForestGreen;
      this.LblH16.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH16.ForeColor = Color.White;
      this.LblH16.Location = new Point(109, 178);
      this.LblH16.Margin = new Padding(2, 0, 2, 0);
      this.LblH16.Name = "LblH16";
      this.LblH16.Size = new Size(20, 14);
      this.LblH16.TabIndex = 93;
      this.LblH16.Text = "16";
      this.LblH16.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH16.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH15
      // 
      this.LblH15.BackColor = Color.ForestGreen;
      this.LblH15.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH15.ForeColor = Color.White;
      this.LblH15.Location = new Point(85, 178);
      this.LblH15.Margin = new Padding(2, 0, 2, 0);
      this.LblH15.Name = "LblH15";
      this.LblH15.Size = new Size(20, 14);
      this.LblH15.TabIndex = 92;
      this.LblH15.Text = "15";
      this.LblH15.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH15.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH14
      // 
      this.LblH14.BackColor = Color.ForestGreen;
      this.LblH14.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH14.ForeColor = Color.White;
      this.LblH14.Location = new Point(61, 178);
      this.LblH14.Margin = new Padding(2, 0, 2, 0);
      this.LblH14.Name = "LblH14";
      this.LblH14.Size = new Size(20, 14);
      this.LblH14.TabIndex = 91;
      this.LblH14.Text = "14";
      this.LblH14.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH14.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblH13
      // 
      this.LblH13.BackColor = Color.ForestGreen;
      this.LblH13.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblH13.ForeColor = Color.White;
      this.LblH13.Location = new Point(37, 178);
      this.LblH13.Margin = new Padding(2, 0, 2, 0);
      this.LblH13.Name = "LblH13";
      this.LblH13.Size = new Size(20, 14);
      this.LblH13.TabIndex = 90;
      this.LblH13.Text = "13";
      this.LblH13.TextAlign = ContentAlignment.MiddleCenter;
      this.LblH13.Click += new EventHandler(this.ToggleColor_Click);
      // 
      // LblProxyServerPort
      // 
      this.LblProxyServerPort.AutoSize = true;
      this.LblProxyServerPort.BackColor = Color.Transparent;
      this.LblProxyServerPort.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblProxyServerPort.ForeColor = Color.White;
      this.LblProxyServerPort.Location = new Point(489, 87);
      this.LblProxyServerPort.Margin = new Padding(2, 0, 2, 0);
      this.LblProxyServerPort.Name = "LblProxyServerPort";
      this.LblProxyServerPort.Size = new Size(93, 14);
      this.LblProxyServerPort.TabIndex = 101;
      this.LblProxyServerPort.Text = "Proxy Server:Port";
      this.LblProxyServerPort.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // TxtProxyServerPort
      // 
      this.TxtProxyServerPort.Location = new Point(492, 104);
      this.TxtProxyServerPort.Name = "TxtProxyServerPort";
      this.TxtProxyServerPort.Size = new Size(137, 20);
      this.TxtProxyServerPort.TabIndex = 102;
      // 
      // TxtProxyDomainUser
      // 
      this.TxtProxyDomainUser.Location = new Point(492, 150);
      this.TxtProxyDomainUser.Name = "TxtProxyDomainUser";
      this.TxtProxyDomainUser.Size = new Size(137, 20);
      this.TxtProxyDomainUser.TabIndex = 104;
      // 
      // LblProxyDomainUser
      // 
      this.LblProxyDomainUser.AutoSize = true;
      this.LblProxyDomainUser.BackColor = Color.Transparent;
      this.LblProxyDomainUser.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblProxyDomainUser.ForeColor = Color.White;
      this.LblProxyDomainUser.Location = new Point(489, 133);
      this.LblProxyDomainUser.Margin = new Padding(2, 0, 2, 0);
      this.LblProxyDomainUser.Name = "LblProxyDomainUser";
      this.LblProxyDomainUser.Size = new Size(97, 14);
      this.LblProxyDomainUser.TabIndex = 103;
      this.LblProxyDomainUser.Text = "Proxy Doman\\User";
      this.LblProxyDomainUser.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // TxtProxyPassword
      // 
      this.TxtProxyPassword.Location = new Point(492, 194);
      this.TxtProxyPassword.Name = "TxtProxyPassword";
      this.TxtProxyPassword.PasswordChar = '*';
      this.TxtProxyPassword.Size = new Size(137, 20);
      this.TxtProxyPassword.TabIndex = 106;
      // 
      // LblProxyPassword
      // 
      this.LblProxyPassword.AutoSize = true;
      this.LblProxyPassword.BackColor = Color.Transparent;
      this.LblProxyPassword.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblProxyPassword.ForeColor = Color.White;
      this.LblProxyPassword.Location = new Point(489, 177);
      this.LblProxyPassword.Margin = new Padding(2, 0, 2, 0);
      this.LblProxyPassword.Name = "LblProxyPassword";
      this.LblProxyPassword.Size = new Size(88, 14);
      this.LblProxyPassword.TabIndex = 105;
      this.LblProxyPassword.Text = "Proxy Password";
      this.LblProxyPassword.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // PicClose
      // 
      this.PicClose.BackColor = Color.Transparent;
      this.PicClose.BackgroundImage = (Image)resources.GetObject("PicClose.BackgroundImage");
      this.PicClose.BackgroundImageLayout = ImageLayout.Stretch;
      this.PicClose.InitialImage = null;
      this.PicClose.Location = new Point(604, 10);
      this.PicClose.Margin = new Padding(2);
      this.PicClose.Name = "PicClose";
      this.PicClose.Size = new Size(25, 28);
      this.PicClose.TabIndex = 107;
      this.PicClose.TabStop = false;
      this.PicClose.Click += new EventHandler(this.PicClose_Click);
      // 
      // btnOK
      // 
      this.btnOK.ForeColor = Color.WhiteSmoke;
      this.btnOK.Location = new Point(553, 325);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new Size(75, 23);
      this.btnOK.TabIndex = 108;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new EventHandler(this.BtnOK_Click);
      // 
      // CboWebMode
      // 
      this.CboWebMode.FormattingEnabled = true;
      this.CboWebMode.Location = new Point(14, 235);
      this.CboWebMode.Name = "CboWebMode";
      this.CboWebMode.Size = new Size(201, 21);
      this.CboWebMode.TabIndex = 109;
      this.CboWebMode.SelectedIndexChanged += new EventHandler(this.CboWebMode_SelectedIndexChanged);
      // 
      // LblWebMode
      // 
      this.LblWebMode.AutoSize = true;
      this.LblWebMode.BackColor = Color.Transparent;
      this.LblWebMode.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblWebMode.ForeColor = Color.White;
      this.LblWebMode.Location = new Point(11, 218);
      this.LblWebMode.Margin = new Padding(2, 0, 2, 0);
      this.LblWebMode.Name = "LblWebMode";
      this.LblWebMode.Size = new Size(58, 14);
      this.LblWebMode.TabIndex = 110;
      this.LblWebMode.Text = "Web Mode";
      this.LblWebMode.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // CboDownloadSpeed
      // 
      this.CboDownloadSpeed.FormattingEnabled = true;
      this.CboDownloadSpeed.Location = new Point(16, 286);
      this.CboDownloadSpeed.Name = "CboDownloadSpeed";
      this.CboDownloadSpeed.Size = new Size(201, 21);
      this.CboDownloadSpeed.TabIndex = 111;
      // 
      // LblLimitSpeed
      // 
      this.LblLimitSpeed.AutoSize = true;
      this.LblLimitSpeed.BackColor = Color.Transparent;
      this.LblLimitSpeed.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
      this.LblLimitSpeed.ForeColor = Color.White;
      this.LblLimitSpeed.Location = new Point(13, 269);
      this.LblLimitSpeed.Margin = new Padding(2, 0, 2, 0);
      this.LblLimitSpeed.Name = "LblLimitSpeed";
      this.LblLimitSpeed.Size = new Size(114, 14);
      this.LblLimitSpeed.TabIndex = 112;
      this.LblLimitSpeed.Text = "Limit Download Speed";
      this.LblLimitSpeed.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // BtnTestConnection
      // 
      this.BtnTestConnection.ForeColor = Color.WhiteSmoke;
      this.BtnTestConnection.Location = new Point(554, 228);
      this.BtnTestConnection.Name = "BtnTestConnection";
      this.BtnTestConnection.Size = new Size(75, 23);
      this.BtnTestConnection.TabIndex = 113;
      this.BtnTestConnection.Text = "Test";
      this.BtnTestConnection.UseVisualStyleBackColor = true;
      this.BtnTestConnection.Click += new EventHandler(this.BtnTestConnection_Click);
      // 
      // FrmSettingsDownloads
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.BackColor = Color.FromArgb(38, 43, 56);
      this.ClientSize = new Size(640, 360);
      this.Controls.Add(this.BtnTestConnection);
      this.Controls.Add(this.CboDownloadSpeed);
      this.Controls.Add(this.LblLimitSpeed);
      this.Controls.Add(this.CboWebMode);
      this.Controls.Add(this.LblWebMode);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.PicClose);
      this.Controls.Add(this.TxtProxyPassword);
      this.Controls.Add(this.LblProxyPassword);
      this.Controls.Add(this.TxtProxyDomainUser);
      this.Controls.Add(this.LblProxyDomainUser);
      this.Controls.Add(this.TxtProxyServerPort);
      this.Controls.Add(this.LblProxyServerPort);
      this.Controls.Add(this.LblH23);
      this.Controls.Add(this.LblH22);
      this.Controls.Add(this.LblH21);
      this.Controls.Add(this.LblH20);
      this.Controls.Add(this.LblH19);
      this.Controls.Add(this.LblH18);
      this.Controls.Add(this.LblH17);
      this.Controls.Add(this.LblH16);
      this.Controls.Add(this.LblH15);
      this.Controls.Add(this.LblH14);
      this.Controls.Add(this.LblH13);
      this.Controls.Add(this.LblH12);
      this.Controls.Add(this.LblH11);
      this.Controls.Add(this.LblH10);
      this.Controls.Add(this.LblH9);
      this.Controls.Add(this.LblH8);
      this.Controls.Add(this.LblH7);
      this.Controls.Add(this.LblH6);
      this.Controls.Add(this.LblH5);
      this.Controls.Add(this.LblH4);
      this.Controls.Add(this.LblH3);
      this.Controls.Add(this.LblH2);
      this.Controls.Add(this.LblH1);
      this.Controls.Add(this.LblH0);
      this.Controls.Add(this.LblD7);
      this.Controls.Add(this.LblD6);
      this.Controls.Add(this.LblD5);
      this.Controls.Add(this.LblD4);
      this.Controls.Add(this.LblD3);
      this.Controls.Add(this.LblD2);
      this.Controls.Add(this.LblD1);
      this.Controls.Add(this.LblHoursAllowed);
      this.Controls.Add(this.LblDaysAllowed);
      this.Controls.Add(this.lblTitle);
      this.Controls.Add(this.PicDivider);
      this.DoubleBuffered = true;
      this.FormBorderStyle = FormBorderStyle.None;
      this.Name = "FrmSettingsDownloads";
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "FrmSettingsDownloads";
      this.Load += new EventHandler(this.FrmSettingsDownloads_Load);
      ((ISupportInitialize)(this.PicDivider)).EndInit();
      ((ISupportInitialize)(this.PicClose)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
