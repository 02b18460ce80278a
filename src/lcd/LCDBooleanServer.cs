/*
 * Defines command codes, key codes and menu functions for the LCD code. It also defines a packet
 * structure that carries one command byte, a length, a data buffer and a 16-bit CRC.
 */
using System.Configuration.Install;
using System.ServiceProcess;
using System.Net.NetworkInformation;

using com.torrino.utilities;
using com.torrino.server;
using com.torrino.player;
using com.torrino.lcd;

namespace com.torrino.lcd
{
    #region Enums

    public enum LcdCommands
    {
        /// <summary>
        /// PingCommand fixes 0x00, so the following unassigned members take 0x01 to 0x06 in order,
        /// as their trailing comments show. From SetLcdSpecialCharacterData on, each value is
        /// explicit, and 0x07, 0x08, 0x0F and 0x15 have no member.
        /// </summary>
        PingCommand = 0x00,
        GetHardwareFirmwareVersion,  // 0x01
        WriteUserFlashArea, //  0x02
        ReadUserFlashArea, // 0x03
        StoreCurrentStateAsBootState, // 0x04
        RebootCfaResetHostPowerOff, // 0x05
        ClearLcdScreen, // 0x06
        SetLcdSpecialCharacterData = 0x09, // 0x09
        Read8BytesLcdMemory = 10, // 0x0A
        SetLcdCursorPosition = 11, // 0x0B
        SetLcdCursorStyle = 12, // 0x0C
        SetLcdContrast = 13, // 0x0D
        SetLcdAndKeypadBacklight = 14, // 0x0E
        SetUpFanReporting = 16, // 0x10
        SetFanPower = 17, // 0x11
        ReadDowDeviceInformation = 0x12, // 0x12
        SetUpTemperatureReporting = 0x13, // 0x13
        ArbitraryDowTransaction = 0x14, // 0x14
        SendCommandDirectlyToLcdController = 22, // 0x16
        ConfigureKeyReporting = 23, // 0x17,
        ReadKeypadPolledMode = 24, // 0x18
        SetFanPowerFailsafe = 25, //  0x19
        SetFanTachometerGlitchFilter = 26, // 0x1A
        QueryFanPowerFailsafeMask = 27, // 0x1B
        SetAtxPowerSwitchFunctionality = 28, // 0x1C
        EnableDisableAndResetWatchdog = 29, // 0x1D
        ReadReportingAndStatus = 30, // 0x1E
        SendDataToLcd = 31, // 0x1F
        KeyLegends = 0x20, // 0x20
        SetBaudRate = 33, // 0x21
        SetConfigureGpioPin = 0x22, // 0x22
        ReadGpioPinLevelsAndConfigurationState = 0x23 // 0x23
    }

    public enum LcdKeys
    {
        /// <summary>
        /// Codes 0x07 to 0x0C have no member between Exit and UpLeft.
        /// </summary>
        Up = 0x01,
        Down = 0x02,
        Left = 0x03,
        Right = 0x04,

        Enter = 0x05,
        Exit = 0x06,

        UpLeft = 0x0D,
        UpRight = 0x0E,
        LowerLeft = 0x0F,
        LowerRight = 0x10
    }

    public enum LcdMenuFunction
    {
        Information,
        Playlist,
        SetDateTime
    }

    #endregion


    /// <summary>
    /// Data is an array, so copying the struct copies the reference and both copies share one
    /// buffer. DataLength is a separate field that nothing in the struct keeps equal to
    /// Data.Length.
    /// </summary>
    public struct LcdcfaPacket
    {
        public byte Command;
        public int DataLength;
        public byte[] Data;
        public ushort Crc;
    }
}
