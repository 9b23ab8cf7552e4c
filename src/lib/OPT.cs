/*
 * Keeps registry-backed settings for one form at a time. Init(Form) stores the form and creates
 * the INI and REG objects that every load and save method then uses, so it must be called first.
 * Window bounds are stored under keys built from the form name, and control values under "ui."
 * plus the control name.
 */
using System.Windows.Forms;

namespace obrorix.lib
{
    public class OPT
    {
        // assign
        public static INI ini = null;
        /// <summary>
        /// Set only by Init(Form), which must run before any load or save call.
        /// </summary>
        public static REG reg = null;

        /// <summary>
        /// A text box named txtPath, for instance, is stored under "ui.txtPath".
        /// </summary>
        public static string keyUICfg = "ui.";

        public static int modeReg = 1;
        public static int modeIni = 2;

        // local
        private static int mode = modeReg;

        /// <summary>
        /// The one form that the bounds methods act on; each Init(Form) call replaces it.
        /// </summary>
        private static Form frm = null;

        // --------------------------------
        public static void Init(int modeIn, INI iniIn = null)
        {
            mode = modeIn;
            ini = iniIn;
        }

        // --------------------------------
        public static void Init(Form frmIn)
        {
            frm = frmIn;
            ini = new INI(frm.Name, false);
            reg = new REG();
        }

        // ------------------
        public static void LoadFormSettingsReg()
        {
            // A keyWinC value of 0 means no bounds were saved yet: the marker is set to 1 and the
            // form gets 500 by 300. The centring uses the form's current size, so a 300-wide form
            // on a 1920-wide screen gets pX = 810.
            int found = reg.GetInt(frm.Name + "." + REG.keyWinC);
            int pX, pY, dX, dY;
            if (found == 0)
            {
                reg.SetInt(frm.Name + "." + REG.keyWinC, 1);
                pX = (Screen.PrimaryScreen.Bounds.Width - frm.Width) / 2;
                pY = (Screen.PrimaryScreen.Bounds.Height - frm.Height) / 2;
                dX = 500;
                dY = 300;
            }
            else
            {
                pX = reg.GetInt(frm.Name + "." + REG.keyWinL);
                pY = reg.GetInt(frm.Name + "." + REG.keyWinT);
                dX = reg.GetInt(frm.Name + "." + REG.keyWinW);
                dY = reg.GetInt(frm.Name + "." + REG.keyWinH);
            }

            // Top and Left come after Height and Width and are clamped with the new size.
            frm.Width = OBRORIX.Clamp(dX, 0, Screen.PrimaryScreen.Bounds.Width);
            frm.Height = OBRORIX.Clamp(dY, 0, Screen.PrimaryScreen.Bounds.Height);
            // With a 1080-high screen and a height of 300, Top may range from 0 to 780, so a saved
            // Top of 900 becomes 780.
            frm.Top = OBRORIX.Clamp(pY, 0, Screen.PrimaryScreen.Bounds.Height - frm.Height);
            frm.Left = OBRORIX.Clamp(pX, 0, Screen.PrimaryScreen.Bounds.Width - frm.Width);
        }

        // ------------------
        public static void SaveFormSettingsReg()
        {
            // Writes under the same keys LoadFormSettingsReg reads; the keyWinC marker is left as
            // it is.
            reg.SetInt(frm.Name + "." + REG.keyWinL, frm.Left);
            reg.SetInt(frm.Name + "." + REG.keyWinT, frm.Top);
            reg.SetInt(frm.Name + "." + REG.keyWinW, frm.Width);
            reg.SetInt(frm.Name + "." + REG.keyWinH, frm.Height);
        }

        // ------------------
        public static void SaveUI(Control txtBox)
        {
            // The overload is chosen by the control's type: text is stored through Text, check and
            // radio boxes as booleans, and NumericUpDown as an int, which truncates a value such
            // as 2.7 to 2.
            string key = keyUICfg + txtBox.Name;
            reg.SetStr(key, txtBox.Text);
        }
        /// <summary>
        /// A variable declared as CheckBox binds to the CheckBox overload, because overloads are
        /// chosen by static type; a CheckBox held in a Control variable goes through Text here
        /// instead.
        /// </summary>
        public static void LoadUI(Control txtBox)
        {
            string key = keyUICfg + txtBox.Name;
            txtBox.Text = reg.GetStr(key);
        }
        public static void SaveUI(CheckBox chBox)
        {
            string key = keyUICfg + chBox.Name;
            reg.SetBol(key, chBox.Checked);
        }
        public static void LoadUI(CheckBox chBox)
        {
            string key = keyUICfg + chBox.Name;
            chBox.Checked = reg.GetBol(key);
        }
        public static void SaveUI(RadioButton rb)
        {
            string key = keyUICfg + rb.Name;
            reg.SetBol(key, rb.Checked);
        }
        public static void SaveUI(NumericUpDown chBox)
        {
            string key = keyUICfg + chBox.Name;
            reg.SetInt(key, (int)chBox.Value);
        }
        public static void LoadUI(RadioButton rb)
        {
            string key = keyUICfg + rb.Name;
            rb.Checked = reg.GetBol(key);
        }
        public static void LoadUI(NumericUpDown chBox)
        {
            string key = keyUICfg + chBox.Name;
            // A stored value outside the control's Minimum..Maximum, such as 0 for a missing or
            // -32768 for an unreadable one, is held in that range.
            chBox.Value = OBRORIX.Clamp(reg.GetInt(key), (int)chBox.Minimum, (int)chBox.Maximum);
        }
    }
}
