/*
 * Edits the audio, crossfade and video settings of one player channel in DLP.Player, chosen by
 * ChannelIndex, and lets the user step to neighbouring channels. The constructor skins and
 * localizes the controls. Load then creates the three device helpers, and LoadSettings copies the
 * stored settings into the controls. The selected output mode decides whether sound card and
 * balance are held as names (DirectShow-family modes) or as device and channel positions (Bass
 * modes), and changing the render engine or sound card refills the dependent lists through their
 * SelectedIndexChanged handlers. SaveSettings writes the controls back into the channel's
 * in-memory settings, asks the player to save them, and restarts it when the output mode changed;
 * the Configure button pushes the current driver and card to several channels at once.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using com.torrino.common;
using com.torrino.dlp;
using com.torrino.player;
using com.torrino.video;
using SourceThread = com.torrino.common.SourceThread;

namespace net.zendera.windows
{
    /// <summary>
    /// The player settings view for each player channel.
    /// </summary>
    public class FrmSettingsPlayer : Form
    {
        /// <summary>
        /// Supplies Bass audio devices, ASIO devices and their channels for the sound combos; it
        /// stays null until Load creates it.
        /// </summary>
        private BassAudioHelper _bassHelper;
        /// <summary>
        /// Supplies the DirectShow audio renderers and balance channels for a channel index; it is
        /// also created in Load.
        /// </summary>
        private DirectXAudioVideo2 _directShowHelper;
        /// <summary>
        /// Maps CboRenderEngine positions to PlayerOutputMode values and fills the sound combos. It
        /// is built once in Load from the opened channel's HasVideo and is not rebuilt when
        /// navigating to another channel.
        /// </summary>
        private RenderingEngineAdapter _outputHelper;

        /// <summary>
        /// Owns the context menu strip, so Dispose releases it through this container.
        /// </summary>
        private IContainer components;
        private PictureBox PicDivider;
        private Label LblTitle;
        private ComboBox cboSoundCard;
        private Label lblSoundCard;
        private Label lblSoundBalance;
        private ComboBox cboSoundBalance;
        private TrackBar TkbCrossfade;
        private Label lblCrossfade;
        private CheckBox ChkAdvertBoost;
        private CheckBox ChkAutoCrossfade;
        private Label LblGraphicsOutput;
        private ComboBox CboScreens;
        private Label LblGraphicsCard;
        private ComboBox CboGraphicsCards;
        private Label LblGraphicsMode;
        private ComboBox CboRenderEngine;
        private CheckBox ChkGPU;
        private CheckBox ChkAutoBlend;
        private PictureBox PicClose;
        private Button btnOK;
        private Label LblChannelName;
        private Button BtnPrevous;
        private Button BtnNext;
        private Button BtnApply;
        private Button btnConfigMenu;
        private ContextMenuStrip CmStripConfigure;
        private ToolStripMenuItem autoconfigureToolStripMenuItem;
        /// <summary>
        /// Shown in red by cboSoundBalance_SelectedIndexChanged when another player's stored card
        /// matches the current selection.
        /// </summary>
        private Label LblChannelCardInUse;

        /// <summary>
        /// SetSkinForView runs here, before a caller can set ChannelIndex; the zone name label is
        /// set on Load.
        /// </summary>
        public FrmSettingsPlayer()
        {
            // The controls must exist before SetSkinForView styles them.
            InitializeComponent();

            SetSkinForView();
        }

        /// <summary>
        /// Indexes DLP.Player. It must be set before the form is shown, because Load reads it, and
        /// Prev/Next keep it within 1..Count-1.
        /// </summary>
        public int ChannelIndex { get; set; } = 1;

        private void FrmSettingsPlayer_Load(object sender, EventArgs e)
        {
            try
            {
                // All three helpers must exist before LoadSettings, because LoadSettings and the
                // selection handlers it can raise call into them.
                _outputHelper = new RenderingEngineAdapter(CboRenderEngine, DLP.Player[ChannelIndex].Settings.HasVideo);
                _bassHelper = new BassAudioHelper();
                _directShowHelper = new DirectXAudioVideo2();
                LoadSettings();

                // Without video the graphics controls are disabled. Prev/Next does not re-evaluate
                // this, so the state from the first channel persists.
                if (!DLP.Player[ChannelIndex].Settings.HasVideo)
                {
                    CboGraphicsCards.Enabled = false;
                    CboScreens.Enabled = false;
                    ChkGPU.Enabled = false;
                    ChkAutoBlend.Enabled = false;
                }
                // A null ZoneName throws here, and the catch below logs the exception.
                LblChannelName.Text = DLP.Player[ChannelIndex].Settings.ZoneName.ToLower();
            }
            catch (Exception ex)
            {
                // Failures are only logged; the form still opens with whatever the controls
                // already held.
                LogWriter.WriteLine("FrmSettingsPlayer_Load " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        /// <summary>
        /// Applies skin colours and fonts and localized texts to the labels, check boxes and
        /// buttons, overwriting the designer defaults from InitializeComponent.
        /// </summary>
        private void SetSkinForView()
        {
            try
            {
                UiHelper.SkinControl(LblTitle, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                    DLP.Skin.FontHeading1);
                LblTitle.Text = DLP.Skin.Language.SettingsPlayerTitle;

                UiHelper.SkinControl(LblChannelName, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                    DLP.Skin.FontHeading1);

                UiHelper.SkinControl(lblSoundCard, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                    DLP.Skin.FontHeading1);
                lblSoundCard.Text = DLP.Skin.Language.SettingsPlayerSoundCard;

                UiHelper.SkinControl(lblSoundBalance, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                    DLP.Skin.FontHeading1);
                lblSoundBalance.Text = DLP.Skin.Language.SettingsPlayerSoundBalance;

                UiHelper.SkinControl(lblCrossfade, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                    DLP.Skin.FontHeading1);
                lblCrossfade.Text = DLP.Skin.Language.SettingsPlayerCrossfade;

                UiHelper.SkinControl(ChkAdvertBoost, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                    DLP.Skin.FontHeading1);
                ChkAdvertBoost.Text = DLP.Skin.Language.SettingsPlayerAdvertBoost;

                UiHelper.SkinControl(ChkAutoCrossfade, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                    DLP.Skin.FontHeading1);
                ChkAutoCrossfade.Text = DLP.Skin.Language.SettingsPlayerAutoCrossfade;

                UiHelper.SkinControl(LblGraphicsCard, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                    DLP.Skin.FontHeading1);
                LblGraphicsCard.Text = DLP.Skin.Language.SettingsPlayerGraphicsCard;

                UiHelper.SkinControl(LblGraphicsOutput, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                    DLP.Skin.FontHeading1);
                LblGraphicsOutput.Text = DLP.Skin.Language.SettingsPlayerGraphicsOutput;

                UiHelper.SkinControl(LblGraphicsMode, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                    DLP.Skin.FontHeading1);
                LblGraphicsMode.Text = DLP.Skin.Language.SettingsPlayerGraphicsMode;

                UiHelper.SkinControl(ChkAutoBlend, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                    DLP.Skin.FontHeading1);
                ChkAutoBlend.Text = DLP.Skin.Language.SettingsPlayerAutoBlend;

                UiHelper.SkinControl(ChkGPU, UiHelper.UiFromSkinColor(DLP.Skin.TextColor1),
                    DLP.Skin.FontHeading1);
                ChkGPU.Text = DLP.Skin.Language.SettingsPlayerHwAcceleration;

                btnOK.Text = DLP.Skin.Language.GenericButtonOk;
                UiHelper.SkinButton(btnOK, UiHelper.UiFromSkinColor(DLP.Skin.ButtonForegroundColor1),
                    UiHelper.UiFromSkinColor(DLP.Skin.ButtonBackgroundColor1),
                    DLP.Skin.FontButton1);

                BtnApply.Text = DLP.Skin.Language.GenericButtonApply;
                UiHelper.SkinButton(BtnApply,
                    UiHelper.UiFromSkinColor(DLP.Skin.ButtonForegroundColor1),
                    UiHelper.UiFromSkinColor(DLP.Skin.ButtonBackgroundColor1),
                    DLP.Skin.FontButton1);

                UiHelper.SkinButton(BtnPrevous,
                    UiHelper.UiFromSkinColor(DLP.Skin.ButtonForegroundColor1),
                    UiHelper.UiFromSkinColor(DLP.Skin.ButtonBackgroundColor1),
                    DLP.Skin.FontButton1);

                UiHelper.SkinButton(BtnNext,
                    UiHelper.UiFromSkinColor(DLP.Skin.ButtonForegroundColor1),
                    UiHelper.UiFromSkinColor(DLP.Skin.ButtonBackgroundColor1),
                    DLP.Skin.FontButton1);

                PicDivider.BackColor = UiHelper.UiFromSkinColor(DLP.Skin.HighlightColor1);
                BackColor = UiHelper.UiFromSkinColor(DLP.Skin.BackgroundColor1);

                // Navigation spans indices 1..Count-1. With Count 2, only channel 1 is reachable,
                // so both arrow buttons are hidden.
                if (DLP.Player.Count - 1 == 1)
                {
                    BtnPrevous.Visible = false;
                    BtnNext.Visible = false;
                }
            }
            catch (Exception ex)
            {
                // A failing skin lookup stops the remaining styling, but the form still opens.
                LogWriter.WriteLine("SetSkinForView " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        private void PicClose_Click(object sender, EventArgs e)
        {
            // Closes without saving, so edits made since the last Apply are discarded.
            DialogResult = DialogResult.Abort;
            Close();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // SaveSettings logs exceptions instead of throwing them, so the dialog returns OK even
            // when the save stopped partway.
            SaveSettings();

            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Fills every control from the settings of DLP.Player[ChannelIndex]. It runs from Load and
        /// again on each Prev/Next, and it overwrites unsaved edits.
        /// </summary>
        private void LoadSettings()
        {
            try
            {
                // Selecting the stored mode can raise CboRenderEngine_SelectedIndexChanged, which
                // clears and refills both sound combos, so the mode must be set before their
                // values are written below.
                _outputHelper.SetOutputMode(DLP.Player[ChannelIndex].Settings.VideoOutputMode, CboRenderEngine);
                switch (_outputHelper.GetOutputMode(CboRenderEngine.SelectedIndex))
                {
                    case PlayerOutputMode.Audio:
                    case PlayerOutputMode.DirectX:
                    case PlayerOutputMode.Vmr9:
                    case PlayerOutputMode.IVideo:
                        // The card is set before the balance, because a card selection change
                        // raises CboSoundCard_SelectedIndexChanged, which clears
                        // cboSoundBalance.Text.
                        cboSoundCard.Text = DLP.Player[ChannelIndex].Settings.AudioRenderer;
                        cboSoundBalance.Text = DLP.Player[ChannelIndex].Settings.Balance.ToString();
                        break;
                    case PlayerOutputMode.Bass:
                    case PlayerOutputMode.BassAsio:
                        // Bass modes store list positions rather than names. A position outside
                        // the list throws, and the outer catch then skips all later loading steps.
                        cboSoundCard.SelectedIndex = DLP.Player[ChannelIndex].Settings.BassDeviceId;
                        cboSoundBalance.SelectedIndex = DLP.Player[ChannelIndex].Settings.BassChannelId;
                        break;
                }

                // The TrackBar range is widened when the stored duration lies above it.
                if (DLP.Player[ChannelIndex].Settings.CrossFade.Duration > TkbCrossfade.Maximum)
                {
                    TkbCrossfade.Maximum = DLP.Player[ChannelIndex].Settings.CrossFade.Duration;
                }
                // A duration below Minimum makes this setter throw, and every step after it is
                // then skipped.
                TkbCrossfade.Value = DLP.Player[ChannelIndex].Settings.CrossFade.Duration;
                // For example, with a stored duration of 5 the label reads the localized crossfade
                // text followed by " 5".
                lblCrossfade.Text = DLP.Skin.Language.SettingsPlayerCrossfade + " " + TkbCrossfade.Value;
                ChkAutoCrossfade.Checked = DLP.Player[ChannelIndex].Settings.AutoDetectCrossfade;
                ChkAdvertBoost.Checked = DLP.Player[ChannelIndex].Settings.AdvertVolumeEnabled;

                var scr = new VisualScreen();
                scr.ListScreens(CboScreens, new Size(0,0));
                scr.ListAdapters(CboGraphicsCards);

                try
                {
                    // A stored screen index of 0 is never applied, so it leaves whatever
                    // ListScreens selected. An index past the end of Items throws, and the catch
                    // shows "Error" instead.
                    if (DLP.Player[ChannelIndex].Settings.ScreenIndex >= 1)
                    {
                        CboScreens.Text = CboScreens.Items[DLP.Player[ChannelIndex].Settings.ScreenIndex].ToString();
                    }
                }
                catch
                {
                    CboScreens.Text = "Error";
                }
                try
                {
                    // Unlike the screen index, an adapter index of 0 is accepted here; -1, the
                    // value saved when nothing was selected, leaves the list as filled.
                    if (DLP.Player[ChannelIndex].Settings.AdapterIndex >= 0)
                    {
                        CboGraphicsCards.Text = CboGraphicsCards.Items[DLP.Player[ChannelIndex].Settings.AdapterIndex].ToString();
                    }
                }
                catch
                {
                    CboGraphicsCards.Text = "Error";
                }

                ChkGPU.Checked = DLP.Player[ChannelIndex].Settings.HardwareProcessing;
                ChkAutoBlend.Checked = DLP.Player[ChannelIndex].Settings.MixVideo;

                // For BassAsio the device and channel are applied again after the lists are
                // filled. The device comes first, since changing it reloads the channel list.
                if (DLP.Player[ChannelIndex].Settings.VideoOutputMode == PlayerOutputMode.BassAsio)
                {
                    cboSoundCard.SelectedIndex = DLP.Player[ChannelIndex].Settings.BassDeviceId;
                    cboSoundBalance.SelectedIndex = DLP.Player[ChannelIndex].Settings.BassChannelId;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("LoadSettings " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        /// <summary>
        /// Copies the controls into DLP.Player[ChannelIndex].Settings, requests a save, and
        /// restarts the player only when the output mode differs from the stored one.
        /// </summary>
        private void SaveSettings()
        {
            try
            {
                // Set only by an output mode change; it triggers the restart after the save
                // request.
                var bCardChanged = false;

                // These values are written before anything that can throw, so they remain in
                // memory even when a later step fails.
                DLP.Player[ChannelIndex].Settings.CrossFade.Duration = TkbCrossfade.Value;
                DLP.Player[ChannelIndex].Settings.AutoDetectCrossfade = ChkAutoCrossfade.Checked;
                DLP.Player[ChannelIndex].Settings.AdvertVolumeEnabled = ChkAdvertBoost.Checked;

                // "<custom>" keeps the stored index. Otherwise SelectedIndex is stored, which is
                // -1 when typed text matches no list item.
                if(CboScreens.Text!="<custom>")
                {
                    DLP.Player[ChannelIndex].Settings.ScreenIndex = Convert.ToInt32(CboScreens.SelectedIndex);
                }
                if (CboGraphicsCards.Text != "<custom>")
                {
                    DLP.Player[ChannelIndex].Settings.AdapterIndex = Convert.ToInt32(CboGraphicsCards.SelectedIndex);
                }

                DLP.Player[ChannelIndex].Settings.HardwareProcessing = ChkGPU.Checked;
                DLP.Player[ChannelIndex].Settings.MixVideo = ChkAutoBlend.Checked;
                // The mode comes from the current combo selection, not from the stored setting, so
                // a pending engine change is saved here.
                var playerMode = _outputHelper.GetOutputMode(CboRenderEngine.SelectedIndex);
                switch (playerMode)
                {
                    case PlayerOutputMode.Audio:
                    case PlayerOutputMode.DirectX:
                    case PlayerOutputMode.Vmr9:
                    case PlayerOutputMode.IVideo:
                        DLP.Player[ChannelIndex].Settings.AudioRenderer = cboSoundCard.Text;
                        // Empty text keeps the stored balance. Enum.Parse throws on unknown text,
                        // and the catch then skips the mode change, the save command
                        // and the restart. The crossfade, advert, screen and video values above
                        // are already written to the in-memory settings by then.
                        if (!string.IsNullOrEmpty(cboSoundBalance.Text))
                        {
                            DLP.Player[ChannelIndex].Settings.Balance = (StereoChannel)
                                Enum.Parse(typeof (StereoChannel), cboSoundBalance.Text, true);
                        }
                        break;
                    case PlayerOutputMode.Bass:
                    case PlayerOutputMode.BassAsio:
                        // Bass modes store both the card name and its list positions;
                        // CheckIfSoundCardChannelInUse compares the name and the device position.
                        DLP.Player[ChannelIndex].Settings.AudioRenderer = cboSoundCard.Text;
                        DLP.Player[ChannelIndex].Settings.BassDeviceId = cboSoundCard.SelectedIndex;
                        DLP.Player[ChannelIndex].Settings.BassChannelId = cboSoundBalance.SelectedIndex;
                        break;
                }
                // Only a changed mode counts as a card change. Choosing another sound card within
                // the same mode does not restart the player.
                if (DLP.Player[ChannelIndex].Settings.VideoOutputMode != playerMode)
                {
                    DLP.Player[ChannelIndex].Settings.VideoOutputMode = playerMode;
                    bCardChanged = true;
                }
                
                // The save is requested on every successful pass, even when no value changed.
                DLP.Player[ChannelIndex].RequestCommand(PlayerCommands.SaveSettings);

                if (bCardChanged)
                {
                    DLP.Player[ChannelIndex].Restart();
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("SaveSettings " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        private void BtnPrevous_Click(object sender, EventArgs e)
        {
            // Moving away does not save, so unsaved edits on the current channel are lost when
            // LoadSettings refills the controls.
            ChannelIndex--;

            // Clamped at 1, so index 0 is never reached by navigation.
            if (ChannelIndex <= 1)
            {
                ChannelIndex = 1;
            }

            LoadSettings();
            LblChannelName.Text= DLP.Player[ChannelIndex].Settings.ZoneName.ToLower();
        }

        private void BtnNext_Click(object sender, EventArgs e)
        {
            ChannelIndex++;

            // For example, with Count 5, pressing Next on channel 4 gives 5, which is clamped back
            // to 4.
            if (ChannelIndex >= DLP.Player.Count - 1)
            {
                ChannelIndex = DLP.Player.Count - 1;
            }

            LoadSettings();
            LblChannelName.Text = DLP.Player[ChannelIndex].Settings.ZoneName.ToLower();
        }

        private void TkbCrossfade_Scroll(object sender, EventArgs e)
        {
            // Keeps the label's number in step while dragging; LoadSettings sets it once on load.
            lblCrossfade.Text = DLP.Skin.Language.SettingsPlayerCrossfade +  " " + TkbCrossfade.Value;
        }

        private void BtnApply_Click(object sender, EventArgs e)
        {
            // Saves but keeps the form open; if the output mode changed, the player restarts
            // immediately.
            SaveSettings();
        }

        /// <summary>
        /// Makes handling the event of changing between a directx and a bass driver.
        /// </summary>
        private void CboRenderEngine_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                var playerMode = _outputHelper.GetOutputMode(CboRenderEngine.SelectedIndex);
                // Both texts are cleared before relisting, so no name from the previous engine
                // remains when the new list lacks it.
                cboSoundCard.Text = "";
                cboSoundBalance.Text = "";
                switch (playerMode)
                {
                    case PlayerOutputMode.Audio:
                    case PlayerOutputMode.DirectX:
                    case PlayerOutputMode.Vmr9:
                    case PlayerOutputMode.IVideo:
                        // DirectShow-family modes list renderers and channels for this channel
                        // index.
                        _directShowHelper.ListAudioRenderers(ChannelIndex, cboSoundCard, true);
                        _directShowHelper.ListChannels(ChannelIndex, cboSoundBalance);
                        break;
                    case PlayerOutputMode.Bass:
                        // cboSoundBalance is not refilled here for Bass;
                        // CboSoundCard_SelectedIndexChanged fills it once a card is selected.
                        _outputHelper.LoadSoundCards(cboSoundCard, _bassHelper.GetAudioDevices());
                        break;
                    case PlayerOutputMode.BassAsio:
                        _outputHelper.LoadSoundCards(cboSoundCard, _bassHelper.GetAsioDevices());
                        // ASIO outputs are loaded for whichever card is selected after the card
                        // list is filled; with no selection, SelectedIndex is -1.
                        _outputHelper.LoadSoundOuputs(cboSoundBalance,
                            _bassHelper.GetAsioChannels(cboSoundCard.SelectedIndex, false));
                        break;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("CboRenderEngine_SelectedIndexChanged " + ex.Message, LogMode.Error,
                    SourceThread.Ui);
            }
        }

        /// <summary>
        /// Reloads the channel list when a user changes the sound card in the drop down menu.
        /// </summary>
        private void CboSoundCard_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // Clears the old output so that a channel from the previous card does not stay
                // visible.
                cboSoundBalance.Text = "";
                var playerMode = _outputHelper.GetOutputMode(CboRenderEngine.SelectedIndex);
                switch (playerMode)
                {
                    case PlayerOutputMode.Audio:
                    case PlayerOutputMode.DirectX:
                    case PlayerOutputMode.Vmr9:
                    case PlayerOutputMode.IVideo:
                        // The DirectShow channel list depends only on ChannelIndex, not on the
                        // chosen card.
                        _directShowHelper.ListChannels(ChannelIndex, cboSoundBalance);
                        break;
                    case PlayerOutputMode.Bass:
                        _outputHelper.LoadSoundOuputs(cboSoundBalance,
                            _bassHelper.GetAudioChannels(cboSoundCard.SelectedIndex));
                        break;
                    case PlayerOutputMode.BassAsio:
                        _outputHelper.LoadSoundOuputs(cboSoundBalance,
                            _bassHelper.GetAsioChannels(cboSoundCard.SelectedIndex, false));
                        break;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("CboRenderEngine_SelectedIndexChanged " + ex.Message, LogMode.Error,
                    SourceThread.Ui);
            }
        }

        /// <summary>
        /// Asks for confirmation and applies the selected driver and sound card to all channels.
        /// </summary>
        private void BtnConfigMenu_Click(object sender, EventArgs e)
        {
            // Only an OK answer continues; the question shows the engine text and the card text.
            if (UiHelper.ShowMessageBoxQuestion(this, DLP.Skin.Language.GenericQuestionCorrect,
                    " set driver " + CboRenderEngine.Text + " :: " + cboSoundCard.Text + " for all channels.") !=
                DialogResult.OK)
            {
                return;
            }

            ConfigureSoundCards();
        }

        /// <summary>
        /// Checks to see if the player has a sound card already in use.
        /// </summary>
        private void cboSoundBalance_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The label is re-evaluated on each balance change and is hidden when no match is
            // found.
            LblChannelCardInUse.Visible = CheckIfSoundCardChannelInUse();
        }

        /// <summary>
        /// Checkes to see if there is a channel in use by the other player settings views.
        /// </summary>
        private bool CheckIfSoundCardChannelInUse()
        {
            // Scans every index including 0, skipping the current channel and null entries. It
            // compares other players' stored settings, not their unsaved edits, and the selected
            // balance or output is not part of the comparison.
            for (var i = 0; i < DLP.Player.Count; i++)
            {
                var player = DLP.Player[i];
                if (player != null && i != ChannelIndex)
                {
                    // For example, if player 2 stores the same renderer text and BassDeviceId 1,
                    // and the current card selection is position 1, the method returns true.
                    if (player.Settings.AudioRenderer == cboSoundCard.Text && player.Settings.BassDeviceId == cboSoundCard.SelectedIndex)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Configures all sound cards to a preset output.
        /// </summary>
        private void ConfigureSoundCards()
        {
            try
            {
                string message;
                // The target mode is read from the combo, so it may differ from the channel's
                // stored mode.
                var configure = _outputHelper.GetOutputMode(CboRenderEngine.SelectedIndex);
                switch (configure)
                {
                    case PlayerOutputMode.Audio:
                    case PlayerOutputMode.DirectX:
                    case PlayerOutputMode.Vmr9:
                    case PlayerOutputMode.IVideo:
                        // DirectShow-family modes update every non-null player from index 0
                        // upward, without a preview list.
                        for (var i = 0; i < DLP.Player.Count;i++)
                        {
                            if (DLP.Player[i] != null)
                            {
                                DLP.Player[i].Settings.VideoOutputMode = configure;
                                DLP.Player[i].Settings.AudioRenderer = cboSoundCard.Text;
                                // Even indices get (StereoChannel)2 and odd indices get
                                // (StereoChannel)1, so consecutive players alternate.
                                DLP.Player[i].Settings.Balance = (StereoChannel)(i % 2 == 0 ? 2 : 1);
                                DLP.Player[i].Settings.BassDeviceId = cboSoundCard.SelectedIndex;
                                // Gives player 0 the value -1, player 1 the value 0 and player 2
                                // the value 1.
                                DLP.Player[i].Settings.BassChannelId = (i -1);
                                
                                // Each player is saved, but none is restarted here, even though
                                // VideoOutputMode may have changed.
                                DLP.Player[i].RequestCommand(PlayerCommands.SaveSettings);
                            }
                        }
                        break;
                    case PlayerOutputMode.Bass:
                    case PlayerOutputMode.BassAsio:
                        message = "";
                        //auto configure all players
                        var index = 0;
                        // Only players from ChannelIndex onward are considered; players with lower
                        // indices are left unchanged.
                        for (var i = ChannelIndex; i < DLP.Player.Count; i++)
                        {
                            if (DLP.Player[i] != null)
                            {
                                // index counts every non-null player, but only the first
                                // cboSoundBalance.Items.Count of them get a line. With 2 outputs
                                // and ChannelIndex 3, players 3 and 4 are listed and player 5 is
                                // skipped.
                                if (index < cboSoundBalance.Items.Count)
                                {
                                    message += "Zone " + i + " " + DLP.Player[i].Settings.ZoneName + " -> " + cboSoundCard.Text +
                                               " -> " + index + "\n";
                                }
                                index++;
                            }
                        }

                        // Empty when no non-null player exists from ChannelIndex onward or when
                        // the output list is empty.
                        if (string.IsNullOrEmpty(message))
                        {
                            MessageBox.Show("Sorry, configuration", "Error");
                            return;
                        }

                        // Cancel leaves all settings untouched.
                        if (MessageBox.Show(message, "Configuration",
                            MessageBoxButtons.OKCancel) == DialogResult.OK)
                        {
                            message = "";
                            index = 0;
                            //auto configure all players
                            for (var i = ChannelIndex; i < DLP.Player.Count; i++)
                            {
                                if (DLP.Player[i] != null)
                                {
                                    // Uses the same condition as the preview, so the applied
                                    // players match the lines the user confirmed.
                                    if (index < cboSoundBalance.Items.Count)
                                    {
                                        DLP.Player[i].Settings.VideoOutputMode = configure;
                                        DLP.Player[i].Settings.AudioRenderer = cboSoundCard.Text;
                                        DLP.Player[i].Settings.BassDeviceId = cboSoundCard.SelectedIndex;
                                        // The stored channel is the running index, as shown in
                                        // the preview, so with ChannelIndex 3 zone 3 gets channel 0
                                        // and zone 4 gets channel 1.
                                        DLP.Player[i].Settings.BassChannelId = index;
                                        DLP.Player[i].RequestCommand(PlayerCommands.SaveSettings);
                                        message += "Zone " + i + " " + DLP.Player[i].Settings.ZoneName + " -> " +
                                                   DLP.Player[i].Settings.AudioRenderer + " -> " +
                                                   DLP.Player[i].Settings.BassChannelId + "\n";
                                        // Logs the accumulated message on each iteration, so later
                                        // log entries repeat the earlier zones.
                                        LogWriter.WriteLine("SaveSettings " + message, LogMode.Information,
                                            SourceThread.Ui);
                                    }

                                    index++;
                                }
                            }

                            // Shows the zones actually written, read back from their stored
                            // settings.
                            MessageBox.Show(message, "Configuration Complete", MessageBoxButtons.OK);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                LogWriter.WriteLine("ConfigureSoundCards " + ex.Message, LogMode.Error, SourceThread.Ui);
            }
        }

        /// <summary>
        /// Releases the components container, and with it the context menu, before the base form
        /// cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions the controls and wires the Load, Click, Scroll and
        /// SelectedIndexChanged handlers. The hard-coded colours, fonts and texts set here are
        /// replaced by SetSkinForView right after this method runs.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(FrmSettingsPlayer));
            PicDivider = new PictureBox();
            LblTitle = new Label();
            cboSoundCard = new ComboBox();
            lblSoundCard = new Label();
            lblSoundBalance = new Label();
            cboSoundBalance = new ComboBox();
            TkbCrossfade = new TrackBar();
            lblCrossfade = new Label();
            ChkAdvertBoost = new CheckBox();
            ChkAutoCrossfade = new CheckBox();
            LblGraphicsOutput = new Label();
            CboScreens = new ComboBox();
            LblGraphicsCard = new Label();
            CboGraphicsCards = new ComboBox();
            LblGraphicsMode = new Label();
            CboRenderEngine = new ComboBox();
            ChkGPU = new CheckBox();
            ChkAutoBlend = new CheckBox();
            PicClose = new PictureBox();
            btnOK = new Button();
            LblChannelName = new Label();
            BtnPrevous = new Button();
            BtnNext = new Button();
            BtnApply = new Button();
            btnConfigMenu = new Button();
            CmStripConfigure = new ContextMenuStrip(components);
            autoconfigureToolStripMenuItem = new ToolStripMenuItem();
            LblChannelCardInUse = new Label();
            ((ISupportInitialize)PicDivider).BeginInit();
            ((ISupportInitialize)TkbCrossfade).BeginInit();
            ((ISupportInitialize)PicClose).BeginInit();
            CmStripConfigure.SuspendLayout();
            SuspendLayout();

            // PicDivider
            PicDivider.BackColor = Color.FromArgb(51, 211, 250);
            PicDivider.Location = new Point(0, 115);
            PicDivider.Margin = new Padding(6);
            PicDivider.Name = "PicDivider";
            PicDivider.Size = new Size(1280, 4);
            PicDivider.TabIndex = 64;
            PicDivider.TabStop = false;

            // LblTitle
            LblTitle.AutoSize = true;
            LblTitle.BackColor = Color.Transparent;
            LblTitle.Font = new Font("Arial", 18F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LblTitle.ForeColor = Color.WhiteSmoke;
            LblTitle.Location = new Point(22, 21);
            LblTitle.Margin = new Padding(4, 0, 4, 0);
            LblTitle.Name = "LblTitle";
            LblTitle.Size = new Size(271, 55);
            LblTitle.TabIndex = 65;
            LblTitle.Text = "audio video";
            LblTitle.TextAlign = ContentAlignment.MiddleLeft;

            // cboSoundCard
            cboSoundCard.FormattingEnabled = true;
            cboSoundCard.Location = new Point(32, 290);
            cboSoundCard.Margin = new Padding(6);
            cboSoundCard.Name = "cboSoundCard";
            cboSoundCard.Size = new Size(398, 33);
            cboSoundCard.TabIndex = 66;
            cboSoundCard.SelectedIndexChanged += CboSoundCard_SelectedIndexChanged;

            // lblSoundCard
            lblSoundCard.AutoSize = true;
            lblSoundCard.BackColor = Color.Transparent;
            lblSoundCard.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblSoundCard.ForeColor = Color.White;
            lblSoundCard.Location = new Point(26, 258);
            lblSoundCard.Margin = new Padding(4, 0, 4, 0);
            lblSoundCard.Name = "lblSoundCard";
            lblSoundCard.Size = new Size(120, 24);
            lblSoundCard.TabIndex = 67;
            lblSoundCard.Text = "Sound Card";
            lblSoundCard.TextAlign = ContentAlignment.MiddleLeft;

            // lblSoundBalance
            lblSoundBalance.AutoSize = true;
            lblSoundBalance.BackColor = Color.Transparent;
            lblSoundBalance.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblSoundBalance.ForeColor = Color.White;
            lblSoundBalance.Location = new Point(26, 352);
            lblSoundBalance.Margin = new Padding(4, 0, 4, 0);
            lblSoundBalance.Name = "lblSoundBalance";
            lblSoundBalance.Size = new Size(86, 24);
            lblSoundBalance.TabIndex = 69;
            lblSoundBalance.Text = "Balance";
            lblSoundBalance.TextAlign = ContentAlignment.MiddleLeft;

            // cboSoundBalance
            cboSoundBalance.FormattingEnabled = true;
            cboSoundBalance.Location = new Point(32, 385);
            cboSoundBalance.Margin = new Padding(6);
            cboSoundBalance.Name = "cboSoundBalance";
            cboSoundBalance.Size = new Size(398, 33);
            cboSoundBalance.TabIndex = 68;
            cboSoundBalance.SelectedIndexChanged += cboSoundBalance_SelectedIndexChanged;

            // TkbCrossfade
            TkbCrossfade.Location = new Point(32, 494);
            TkbCrossfade.Margin = new Padding(6);
            TkbCrossfade.Name = "TkbCrossfade";
            TkbCrossfade.Size = new Size(402, 90);
            TkbCrossfade.TabIndex = 70;
            TkbCrossfade.Scroll += TkbCrossfade_Scroll;

            // lblCrossfade
            lblCrossfade.AutoSize = true;
            lblCrossfade.BackColor = Color.Transparent;
            lblCrossfade.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
            lblCrossfade.ForeColor = Color.White;
            lblCrossfade.Location = new Point(26, 462);
            lblCrossfade.Margin = new Padding(4, 0, 4, 0);
            lblCrossfade.Name = "lblCrossfade";
            lblCrossfade.Size = new Size(107, 24);
            lblCrossfade.TabIndex = 71;
            lblCrossfade.Text = "Crossfade";
            lblCrossfade.TextAlign = ContentAlignment.MiddleLeft;

            // ChkAdvertBoost
            ChkAdvertBoost.AutoSize = true;
            ChkAdvertBoost.Font = new Font("Arial", 7.875F);
            ChkAdvertBoost.ForeColor = Color.WhiteSmoke;
            ChkAdvertBoost.Location = new Point(32, 658);
            ChkAdvertBoost.Margin = new Padding(6);
            ChkAdvertBoost.Name = "ChkAdvertBoost";
            ChkAdvertBoost.Size = new Size(163, 28);
            ChkAdvertBoost.TabIndex = 72;
            ChkAdvertBoost.Text = "Advert Boost";
            ChkAdvertBoost.UseVisualStyleBackColor = true;

            // ChkAutoCrossfade
            ChkAutoCrossfade.AutoSize = true;
            ChkAutoCrossfade.Font = new Font("Arial", 7.875F);
            ChkAutoCrossfade.ForeColor = Color.WhiteSmoke;
            ChkAutoCrossfade.Location = new Point(32, 592);
            ChkAutoCrossfade.Margin = new Padding(6);
            ChkAutoCrossfade.Name = "ChkAutoCrossfade";
            ChkAutoCrossfade.Size = new Size(187, 28);
            ChkAutoCrossfade.TabIndex = 73;
            ChkAutoCrossfade.Text = "Auto Crossfade";
            ChkAutoCrossfade.UseVisualStyleBackColor = true;

            // LblGraphicsOutput
            LblGraphicsOutput.AutoSize = true;
            LblGraphicsOutput.BackColor = Color.Transparent;
            LblGraphicsOutput.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LblGraphicsOutput.ForeColor = Color.White;
            LblGraphicsOutput.Location = new Point(838, 352);
            LblGraphicsOutput.Margin = new Padding(4, 0, 4, 0);
            LblGraphicsOutput.Name = "LblGraphicsOutput";
            LblGraphicsOutput.Size = new Size(71, 24);
            LblGraphicsOutput.TabIndex = 77;
            LblGraphicsOutput.Text = "Output";
            LblGraphicsOutput.TextAlign = ContentAlignment.MiddleLeft;

            // CboScreens
            CboScreens.FormattingEnabled = true;
            CboScreens.Location = new Point(844, 385);
            CboScreens.Margin = new Padding(6);
            CboScreens.Name = "CboScreens";
            CboScreens.Size = new Size(398, 33);
            CboScreens.TabIndex = 76;

            // LblGraphicsCard
            LblGraphicsCard.AutoSize = true;
            LblGraphicsCard.BackColor = Color.Transparent;
            LblGraphicsCard.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LblGraphicsCard.ForeColor = Color.White;
            LblGraphicsCard.Location = new Point(838, 258);
            LblGraphicsCard.Margin = new Padding(4, 0, 4, 0);
            LblGraphicsCard.Name = "LblGraphicsCard";
            LblGraphicsCard.Size = new Size(145, 24);
            LblGraphicsCard.TabIndex = 75;
            LblGraphicsCard.Text = "Graphics Card";
            LblGraphicsCard.TextAlign = ContentAlignment.MiddleLeft;

            // CboGraphicsCards
            CboGraphicsCards.FormattingEnabled = true;
            CboGraphicsCards.Location = new Point(844, 290);
            CboGraphicsCards.Margin = new Padding(6);
            CboGraphicsCards.Name = "CboGraphicsCards";
            CboGraphicsCards.Size = new Size(398, 33);
            CboGraphicsCards.TabIndex = 74;

            // LblGraphicsMode
            LblGraphicsMode.AutoSize = true;
            LblGraphicsMode.BackColor = Color.Transparent;
            LblGraphicsMode.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LblGraphicsMode.ForeColor = Color.White;
            LblGraphicsMode.Location = new Point(26, 165);
            LblGraphicsMode.Margin = new Padding(4, 0, 4, 0);
            LblGraphicsMode.Name = "LblGraphicsMode";
            LblGraphicsMode.Size = new Size(129, 24);
            LblGraphicsMode.TabIndex = 79;
            LblGraphicsMode.Text = "Output Mode";
            LblGraphicsMode.TextAlign = ContentAlignment.MiddleLeft;

            // CboRenderEngine
            CboRenderEngine.FormattingEnabled = true;
            CboRenderEngine.Location = new Point(32, 198);
            CboRenderEngine.Margin = new Padding(6);
            CboRenderEngine.Name = "CboRenderEngine";
            CboRenderEngine.Size = new Size(398, 33);
            CboRenderEngine.TabIndex = 78;
            CboRenderEngine.SelectedIndexChanged += CboRenderEngine_SelectedIndexChanged;

            // ChkGPU
            ChkGPU.AutoSize = true;
            ChkGPU.Font = new Font("Arial", 7.875F);
            ChkGPU.ForeColor = Color.WhiteSmoke;
            ChkGPU.Location = new Point(844, 658);
            ChkGPU.Margin = new Padding(6);
            ChkGPU.Name = "ChkGPU";
            ChkGPU.Size = new Size(253, 28);
            ChkGPU.TabIndex = 80;
            ChkGPU.Text = "Hardware Acceleration";
            ChkGPU.UseVisualStyleBackColor = true;

            // ChkAutoBlend
            ChkAutoBlend.AutoSize = true;
            ChkAutoBlend.Font = new Font("Arial", 7.875F);
            ChkAutoBlend.ForeColor = Color.WhiteSmoke;
            ChkAutoBlend.Location = new Point(844, 592);
            ChkAutoBlend.Margin = new Padding(6);
            ChkAutoBlend.Name = "ChkAutoBlend";
            ChkAutoBlend.Size = new Size(142, 28);
            ChkAutoBlend.TabIndex = 81;
            ChkAutoBlend.Text = "Auto Blend";
            ChkAutoBlend.UseVisualStyleBackColor = true;

            // PicClose
            PicClose.BackColor = Color.Transparent;
            PicClose.BackgroundImage = (Image)resources.GetObject("PicClose.BackgroundImage");
            PicClose.BackgroundImageLayout = ImageLayout.Stretch;
            PicClose.InitialImage = null;
            PicClose.Location = new Point(1208, 21);
            PicClose.Margin = new Padding(4);
            PicClose.Name = "PicClose";
            PicClose.Size = new Size(50, 54);
            PicClose.TabIndex = 82;
            PicClose.TabStop = false;
            PicClose.Click += PicClose_Click;

            // btnOK
            btnOK.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnOK.ForeColor = Color.WhiteSmoke;
            btnOK.Location = new Point(1106, 735);
            btnOK.Margin = new Padding(6);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(150, 44);
            btnOK.TabIndex = 109;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += BtnOK_Click;

            // LblChannelName
            LblChannelName.AutoSize = true;
            LblChannelName.BackColor = Color.Transparent;
            LblChannelName.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LblChannelName.ForeColor = Color.White;
            LblChannelName.Location = new Point(22, 81);
            LblChannelName.Margin = new Padding(4, 0, 4, 0);
            LblChannelName.Name = "LblChannelName";
            LblChannelName.Size = new Size(139, 24);
            LblChannelName.TabIndex = 110;
            LblChannelName.Text = "channel name";
            LblChannelName.TextAlign = ContentAlignment.MiddleLeft;

            // BtnPrevous
            BtnPrevous.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
            BtnPrevous.ForeColor = Color.WhiteSmoke;
            BtnPrevous.Location = new Point(22, 735);
            BtnPrevous.Margin = new Padding(6);
            BtnPrevous.Name = "BtnPrevous";
            BtnPrevous.Size = new Size(50, 44);
            BtnPrevous.TabIndex = 111;
            BtnPrevous.Text = "<";
            BtnPrevous.UseVisualStyleBackColor = true;
            BtnPrevous.Click += BtnPrevous_Click;

            // BtnNext
            BtnNext.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
            BtnNext.ForeColor = Color.WhiteSmoke;
            BtnNext.Location = new Point(84, 735);
            BtnNext.Margin = new Padding(6);
            BtnNext.Name = "BtnNext";
            BtnNext.Size = new Size(50, 44);
            BtnNext.TabIndex = 112;
            BtnNext.Text = ">";
            BtnNext.UseVisualStyleBackColor = true;
            BtnNext.Click += BtnNext_Click;

            // BtnApply
            BtnApply.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
            BtnApply.ForeColor = Color.WhiteSmoke;
            BtnApply.Location = new Point(944, 735);
            BtnApply.Margin = new Padding(6);
            BtnApply.Name = "BtnApply";
            BtnApply.Size = new Size(150, 44);
            BtnApply.TabIndex = 113;
            BtnApply.Text = "Apply";
            BtnApply.UseVisualStyleBackColor = true;
            BtnApply.Click += BtnApply_Click;

            // btnConfigMenu
            btnConfigMenu.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
            btnConfigMenu.ForeColor = Color.WhiteSmoke;
            btnConfigMenu.Location = new Point(284, 735);
            btnConfigMenu.Margin = new Padding(6);
            btnConfigMenu.Name = "btnConfigMenu";
            btnConfigMenu.Size = new Size(150, 44);
            btnConfigMenu.TabIndex = 114;
            btnConfigMenu.Text = "Configure";
            btnConfigMenu.UseVisualStyleBackColor = true;
            btnConfigMenu.Click += BtnConfigMenu_Click;

            // CmStripConfigure
            CmStripConfigure.ImageScalingSize = new Size(32, 32);
            CmStripConfigure.Items.AddRange(new ToolStripItem[] { autoconfigureToolStripMenuItem });
            CmStripConfigure.Name = "CmStripConfigure";
            CmStripConfigure.Size = new Size(254, 40);

            // autoconfigureToolStripMenuItem
            autoconfigureToolStripMenuItem.Name = "autoconfigureToolStripMenuItem";
            autoconfigureToolStripMenuItem.Size = new Size(253, 36);
            autoconfigureToolStripMenuItem.Text = "Auto-configure";

            // LblChannelCardInUse
            LblChannelCardInUse.AutoSize = true;
            LblChannelCardInUse.BackColor = Color.Transparent;
            LblChannelCardInUse.Font = new Font("Arial", 7.875F, FontStyle.Regular, GraphicsUnit.Point, 0);
            LblChannelCardInUse.ForeColor = Color.Red;
            LblChannelCardInUse.Location = new Point(444, 392);
            LblChannelCardInUse.Margin = new Padding(4, 0, 4, 0);
            LblChannelCardInUse.Name = "LblChannelCardInUse";
            LblChannelCardInUse.Size = new Size(70, 24);
            LblChannelCardInUse.TabIndex = 115;
            LblChannelCardInUse.Text = "In Use";
            LblChannelCardInUse.TextAlign = ContentAlignment.MiddleLeft;
            LblChannelCardInUse.Visible = false;

            // FrmSettingsPlayer
            AutoScaleDimensions = new SizeF(12F, 25F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.FromArgb(38, 43, 56);
            ClientSize = new Size(1280, 798);
            Controls.Add(LblChannelCardInUse);
            Controls.Add(btnConfigMenu);
            Controls.Add(BtnApply);
            Controls.Add(BtnNext);
            Controls.Add(BtnPrevous);
            Controls.Add(CboRenderEngine);
            Controls.Add(CboScreens);
            Controls.Add(CboGraphicsCards);
            Controls.Add(cboSoundBalance);
            Controls.Add(cboSoundCard);
            Controls.Add(btnOK);
            Controls.Add(PicClose);
            Controls.Add(ChkAutoBlend);
            Controls.Add(ChkGPU);
            Controls.Add(LblGraphicsMode);
            Controls.Add(LblGraphicsOutput);
            Controls.Add(LblGraphicsCard);
            Controls.Add(ChkAutoCrossfade);
            Controls.Add(ChkAdvertBoost);
            Controls.Add(lblCrossfade);
            Controls.Add(TkbCrossfade);
            Controls.Add(lblSoundBalance);
            Controls.Add(lblSoundCard);
            Controls.Add(LblTitle);
            Controls.Add(PicDivider);
            Controls.Add(LblChannelName);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.None;
            Icon = (Icon)resources.GetObject("$this.Icon");
            Margin = new Padding(6);
            Name = "FrmSettingsPlayer";
            StartPosition = FormStartPosition.CenterParent;
            Text = "FrmSettingsPlayer";
            Load += FrmSettingsPlayer_Load;
            ((ISupportInitialize)PicDivider).EndInit();
            ((ISupportInitialize)TkbCrossfade).EndInit();
            ((ISupportInitialize)PicClose).EndInit();
            CmStripConfigure.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
