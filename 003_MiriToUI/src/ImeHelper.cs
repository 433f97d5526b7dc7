/*
 * Drives the Windows CE input method for an on-screen keyboard through coredll calls. The static
 * constructor reads the installed keyboard layouts to decide whether Chinese or Japanese support
 * is enabled, and the button handlers then step through conversion modes. Every change goes
 * through ChangeKbdLayout, which sends an input-language request to a window, and ChangeConvMode,
 * which sets the open state and conversion bits on that window's input context. Both compare
 * against a process-wide cached layout and mode first, so the state is shared by all windows and a
 * request matching the cache sends nothing. After each step the Button1Text to Button3Text labels
 * are recomputed from that cache.
 */
using System.Runtime.InteropServices;
using System;
using System.Linq;
using System.Collections.Generic;

namespace MiriTo.UI
{
    public static class ImeHelper
    {
        [DllImport("coredll.dll")]
        private static extern bool SipSetCurrentIM(byte[] id);

        [DllImport("coredll.dll")]
        private static extern int SipShowIM(int dwFlag);

        [DllImport("coredll.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, uint Msg, IntPtr wParam, IntPtr lParam);

        [DllImport("coredll.dll")]
        private static extern bool EnableHardwareKeyboard(bool bEnable);

        [DllImport("coredll.dll")]
        private static extern IntPtr ImmGetContext(IntPtr hWnd);

        [DllImport("coredll.dll")]
        private static extern bool ImmReleaseContext(IntPtr hWnd, IntPtr context);

        [DllImport("coredll.dll")]
        private static extern bool ImmGetOpenStatus(IntPtr hImc);

        [DllImport("coredll.dll")]
        private static extern bool ImmSetOpenStatus(IntPtr hImc, bool fOpen);

        [DllImport("coredll.dll")]
        private static extern bool ImmSetStatusWindowPos(IntPtr hImc, ref POINT point);

        [DllImport("coredll.dll")]
        private static extern bool ImmGetConversionStatus(IntPtr hImc, ref uint dwConversion, ref uint dwSentence);

        [DllImport("coredll.dll")]
        private static extern bool ImmSetConversionStatus(IntPtr hImc, uint dwConversion, uint dwSentence);

        [DllImport("coredll.dll")]
        private static extern IntPtr ImmGetDefaultIMEWnd(IntPtr hWnd);

        [DllImport("coredll.dll")]
        private static extern bool ImmDisableIME(uint idThread);

        [DllImport("coredll.dll")]
        private static extern IntPtr LoadKeyboardLayout(string pwszKLID, uint Flags);

        [DllImport("coredll.dll")]
        private static extern int GetKeyboardLayoutList(int nBuff, [Out]IntPtr[] lpList);

        [DllImport("coredll.dll")]
        private static extern IntPtr GetForegroundWindow();


        /// <summary>
        /// Layout identifier strings passed to LoadKeyboardLayout. ChangeKbdLayout looks up every
        /// target here, so a KbdLayout without an entry throws KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<KbdLayout, string> dictKbdLayout = new Dictionary<KbdLayout, string>()
        {
            { KbdLayout.English, "00000409" },
            { KbdLayout.Japanese, "E0010411" },
            { KbdLayout.PinYin, "E0010804" },
            { KbdLayout.ShuangPin, "E0020804" },
        };

        /// <summary>
        /// Labels for Button2Text; only the two Chinese layouts have one. ToggleBtn1Chinese and
        /// ToggleBtn2Chinese read it only after the cache has moved to one of those two layouts.
        /// </summary>
        private static readonly Dictionary<KbdLayout, string> dictLayoutName = new Dictionary<KbdLayout, string>()
        {
            { KbdLayout.PinYin, "拼音" },
            { KbdLayout.ShuangPin, "双拼" },
        };

        /// <summary>
        /// Label for Button1Text, keyed by the cached conversion mode. The two Chinese modes share
        /// one label, so only Button2Text tells them apart.
        /// </summary>
        private static readonly Dictionary<ConvMode, string> dictConvName = new Dictionary<ConvMode, string>()
        {
            { ConvMode.None, "A" },
            { ConvMode.ShuangPin, "中" },
            { ConvMode.PinYin, "中" },
            { ConvMode.Hiragana, "あ" },
            { ConvMode.Katakana, "カ" },
            { ConvMode.KatakanaHalf, "_ｶ" },
            { ConvMode.Hangul, "한글" },
        };

        /// <summary>
        /// Set once by the static constructor: true when a Chinese or Japanese layout is installed.
        /// A Korean layout is detected but does not enable it.
        /// </summary>
        public static bool Enabled { get; private set; }
        public static bool IsChineseOS { get; private set; }
        public static bool IsJapaneseOS { get; private set; }
        public static bool IsKoreanOS { get; private set; }

        /// <summary>
        /// Set to empty by the static constructor, but left null at design time because the
        /// constructor returns first; recomputed by SetDefault, OnSwitchLayout and the toggle
        /// methods.
        /// </summary>
        public static string Button1Text { get; private set; }
        public static string Button2Text { get; private set; }
        public static string Button3Text { get; private set; }

        /// <summary>
        /// Conversion-mode bits combined in ChangeConvMode: NATIVE with FULLSHAPE gives 0x0009, and
        /// adding KATAKANA gives 0x000B.
        /// </summary>
        private const uint IME_CMODE_ALPHANUMERIC   = 0x0000;
        private const uint IME_CMODE_NATIVE         = 0x0001;
        private const uint IME_CMODE_CHINESE        = IME_CMODE_NATIVE;
        private const uint IME_CMODE_JAPANESE       = IME_CMODE_NATIVE;
        private const uint IME_CMODE_HANGUL         = IME_CMODE_NATIVE;
        private const uint IME_CMODE_KATAKANA       = 0x0002;
        private const uint IME_CMODE_LANGUAGE       = 0x0003;
        private const uint IME_CMODE_FULLSHAPE      = 0x0008;
        private const uint IME_CMODE_ROMAN          = 0x0010;
        private const uint IME_CMODE_NOCONVERSION   = 0x0100;
        private const uint IME_CMODE_EUDC           = 0x0200;

        private const uint IME_SMODE_NONE = 0x0000;
        private const uint IME_SMODE_PLAURALCLAUSE = 0x0001;
        private const uint IME_SMODE_SINGLECONVERT = 0x0002;
        private const uint IME_SMODE_AUTOMATIC = 0x0004;
        private const uint IME_SMODE_PHRASEPREDICT = 0x0008;

        /// <summary>
        /// Sent with an HKL in lParam and zero in wParam to ask the target window to switch its
        /// input language.
        /// </summary>
        private const uint WM_INPUTLANGCHANGEREQUEST = 0x0050;

        private struct POINT
        {
            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }

            public int x;
            public int y;
        }

        /// <summary>
        /// Fixed status-window position, applied on every conversion change that obtains a context.
        /// It is passed by ref because the native call takes a pointer to a POINT.
        /// </summary>
        private static POINT statusPos = new POINT(550, 6);
        
        /// <summary>
        /// Cached state shared by every window handle. It starts at English/None, the same values
        /// SetDefaultKeyboardLayout restores.
        /// </summary>
        private static ConvMode currentConvMode = ConvMode.None;
        private static KbdLayout currentKbdLayout = KbdLayout.English;

        static ImeHelper()
        {
            // At design time no native call is made, and every flag stays false.
            if (ObtenexView.IsDesignTime)
                return;
            
            var layouts = GetPresetLayouts();

            uint[] chineseLayouts = { 0xE0010804, 0xE0020804, };
            uint[] japaneseLayouts = { 0xE0010411, 0x00000411, };
            uint[] koreanLayouts = { 0x412, 0xE0010412 };

            // Each installed layout handle is cast to uint and compared whole against the ids
            // listed above, so several flags can be true at once.
            IsChineseOS = layouts.Any(l => chineseLayouts.Contains((uint)l));
            IsJapaneseOS = layouts.Any(l => japaneseLayouts.Contains((uint)l));
            IsKoreanOS = layouts.Any(l => koreanLayouts.Contains((uint)l));

            Enabled = IsChineseOS || IsJapaneseOS;
            Button1Text = Button2Text = Button3Text = string.Empty;
        }
        
        /// <summary>
        /// Resets the IME to default settings.
        /// </summary>
        public static void Reset()
        {
            // Selects the input method by GUID, calls SipShowIM with 0, then forces English on the
            // foreground window. Unlike SetDefault, this path skips the cache checks and so always
            // sends the request.
            SetDefaultKeyboard();
            SetDefaultKeyboardLayout(GetForegroundWindow());
        }

        /// <summary>
        /// Sets the IME to default settings for the specified handle.
        /// </summary>
        public static void SetDefault(IntPtr handle)
        {
            if (ObtenexView.IsDesignTime)
                return;

            // Goes through the cached path: if the cache already holds English and None, nothing
            // is sent to this handle, whatever the handle's own state.
            ChangeKbdLayout(handle, KbdLayout.English);
            ChangeConvMode(handle, ConvMode.None);
            
            // The mode label is shown only when IME support is enabled; here that is always the
            // None label.
            Button1Text = Enabled ? dictConvName[currentConvMode] : string.Empty;
            Button2Text = Button3Text = string.Empty;
        }

        /// <summary>
        /// Called when layout is switched.
        /// </summary>
        public static void OnSwitchLayout(LayoutName layoutName)
        {
            if (Enabled)
            {
                // Targets whichever window is in front at the time, not a handle passed in by the
                // caller.
                ChangeKbdLayout(GetForegroundWindow(), KbdLayout.English);
                ChangeConvMode(GetForegroundWindow(), ConvMode.None);

                // The mode label is shown only while the alphabet layout is active; any other
                // layout leaves Button1Text empty.
                Button1Text = layoutName == LayoutName.Alphabet ? dictConvName[currentConvMode] : string.Empty;
                Button2Text = Button3Text = string.Empty;
            }
        }

        /// <summary>
        /// Toggles the IME based on the first button.
        /// </summary>
        public static void Button1Click(IntPtr hWnd)
        {
            // If Chinese and Japanese layouts are both installed, only the Chinese toggle runs.
            if (IsChineseOS)
                ToggleBtn1Chinese(hWnd);
            else if (IsJapaneseOS)
                ToggleBtn1Japanese(hWnd);
        }

        /// <summary>
        /// Toggles the IME based on the second button.
        /// </summary>
        public static void Button2Click(IntPtr hWnd)
        {
            // Button 2 acts only with a Chinese layout installed; otherwise the click does
            // nothing.
            if (IsChineseOS)
                ToggleBtn2Chinese(hWnd);
        }

        public static void Button3Click(IntPtr hWnd)
        {
        }

        private static void ToggleBtn1Japanese(IntPtr handle)
        {
            // Cycles None → Hiragana → Katakana → KatakanaHalf → None, and the keyboard layout
            // changes only on entering and leaving the cycle. A cached mode outside the cycle,
            // such as a Chinese one, matches no case, so only the label is refreshed.
            switch (currentConvMode)
            {
                case ConvMode.None:
                    ChangeKbdLayout(handle, KbdLayout.Japanese);
                    ChangeConvMode(handle, ConvMode.Hiragana);
                    break;
                case ConvMode.Hiragana:
                    ChangeConvMode(handle, ConvMode.Katakana);
                    break;
                case ConvMode.Katakana:
                    ChangeConvMode(handle, ConvMode.KatakanaHalf);
                    break;
                case ConvMode.KatakanaHalf:
                    ChangeKbdLayout(handle, KbdLayout.English);
                    ChangeConvMode(handle, ConvMode.None);
                    break;
            }
            Button1Text = dictConvName[currentConvMode];
        }

        private static void ToggleBtn1Chinese(IntPtr handle)
        {
            // From None it always starts at ShuangPin. Any other mode, including PinYin chosen
            // with button 2, returns to English/None.
            if (currentConvMode == ConvMode.None)
            {
                ChangeKbdLayout(handle, KbdLayout.ShuangPin);
                ChangeConvMode(handle, ConvMode.ShuangPin);
            }
            else
            {
                ChangeKbdLayout(handle, KbdLayout.English);
                ChangeConvMode(handle, ConvMode.None);
            }
            Button1Text = dictConvName[currentConvMode];
            // The layout name is shown only while a Chinese layout is active.
            Button2Text = currentKbdLayout == KbdLayout.English ? string.Empty : dictLayoutName[currentKbdLayout];
        }

        private static void ToggleBtn2Chinese(IntPtr handle)
        {
            // Alternates between ShuangPin and PinYin; from English or any other layout it goes to
            // ShuangPin.
            if (currentKbdLayout == KbdLayout.ShuangPin)
            {
                ChangeKbdLayout(handle, KbdLayout.PinYin);
                ChangeConvMode(handle, ConvMode.PinYin);
            }
            else
            {
                ChangeKbdLayout(handle, KbdLayout.ShuangPin);
                ChangeConvMode(handle, ConvMode.ShuangPin);
            }
            Button2Text = dictLayoutName[currentKbdLayout];
        }

        private static void ChangeKbdLayout(IntPtr handle, KbdLayout kbdLayout)
        {
            // The cache is checked and updated before the native calls, and regardless of their
            // result.
            if (currentKbdLayout == kbdLayout)
                return;
            currentKbdLayout = kbdLayout;
            var hkl = LoadKeyboardLayout(dictKbdLayout[kbdLayout], 0);
            // SendMessage returns only after the target window has handled the request.
            SendMessage(handle, WM_INPUTLANGCHANGEREQUEST, IntPtr.Zero, hkl);
        }

        private static void ChangeConvMode(IntPtr handle, ConvMode convMode)
        {
            if (currentConvMode == convMode)
                return;

            // The mode is cached even when no input context is returned below, so a later call
            // with the same mode sends nothing.
            currentConvMode = convMode;
            var hImc = ImmGetContext(handle);
            if (hImc != IntPtr.Zero)
            {
                // convert the given mode to bit representation (due to C++ bit enums usability)
                var convModeBits = (uint)0;
                switch (convMode)
                {
                    case ConvMode.None:
                        break;
                    case ConvMode.ShuangPin:
                    case ConvMode.PinYin:
                    case ConvMode.Hiragana:
                    case ConvMode.Hangul:
                        // These four modes all map to NATIVE | FULLSHAPE = 0x0009; None keeps 0,
                        // which switches conversion off.
                        convModeBits = IME_CMODE_NATIVE | IME_CMODE_FULLSHAPE;
                        break;
                    case ConvMode.Katakana:
                        convModeBits = IME_CMODE_KATAKANA | IME_CMODE_NATIVE | IME_CMODE_FULLSHAPE;
                        break;
                    case ConvMode.KatakanaHalf:
                        convModeBits = IME_CMODE_KATAKANA | IME_CMODE_NATIVE;
                        break;
                }

                // Opens the IME for any mode whose enum value is nonzero and closes it for zero.
                ImmSetOpenStatus(hImc, (unchecked((uint)convMode) != 0));
                ImmSetStatusWindowPos(hImc, ref statusPos);
                ImmSetConversionStatus(hImc, convModeBits, IME_SMODE_NONE);
                // Each context from ImmGetContext is released with the same handle it was obtained
                // for.
                ImmReleaseContext(handle, hImc);
            }
             
        }

        private static IntPtr[] GetPresetLayouts()
        {
            // The first call, with size 0 and no buffer, returns the count; the second fills an
            // array of exactly that size.
            var layouts = new IntPtr[GetKeyboardLayoutList(0, null)];
            GetKeyboardLayoutList(layouts.Length, layouts);
            return layouts;
        }

        private static void SetDefaultKeyboard()
        {
            var keyboardIm = new Guid("42429667-ae04-11d0-a4f8-00aa00a749b9");
            SipSetCurrentIM(keyboardIm.ToByteArray());
            // With flag 0 this hides the input panel after the GUID's input method is selected.
            SipShowIM(0);
        }

        private static void SetDefaultKeyboardLayout(IntPtr handle)
        {
            var hkl = LoadKeyboardLayout(dictKbdLayout[KbdLayout.English], 0);
            SendMessage(handle, WM_INPUTLANGCHANGEREQUEST, IntPtr.Zero, hkl);
            // The cache is set directly here, so later ChangeKbdLayout and ChangeConvMode calls
            // start from English/None.
            currentKbdLayout = KbdLayout.English;
            currentConvMode = ConvMode.None;
            // Unlike ChangeConvMode, this does not check for a zero context.
            var hImc = ImmGetContext(handle);
            // Clears the conversion bits only; the open status is left as it was.
            ImmSetConversionStatus(hImc, 0, IME_SMODE_NONE);
            ImmReleaseContext(handle, hImc);
        }
    }
}
