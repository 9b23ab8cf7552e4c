/*
 * Shows status messages on a label and colors a second label, or the same one, by message type.
 * Info, Warn and Error build a CxMsg and push it onto the list. The entry at index 0 is the one on
 * display, and the timer runs for that message's duration. On Tick, the timer removes that entry
 * and shows the next one, or shows the idle text when the list is empty. Priority messages are
 * inserted at the front and shown at once; other messages wait at the back. A Mutex guards the
 * list in PushMsg and TmrTick.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace obrorix.lib
{
    public class Cx
    {
        public static Color colIdle    = Color.LightGray ;
        public static Color colWorking = Color.FromArgb(192,245,245); // cyan looks a bit like bluish
        public static Color colError   = Color.FromArgb(255,100,80)  ; // ebven a bit like orange
        public static Color colWarn    = Color.FromArgb(255,255,50)  ; // yellowish
        public static Color colInfo    = Color.FromArgb(192,245,245);
        /// <summary>
        /// tim is the display time in milliseconds and becomes the timer interval. pri sends the
        /// message to the front of the list.
        /// </summary>
        struct CxMsg
        {
            public string txt;
            public int    tim;
            public int    typ;
            public Color  col;
            public bool   pri;
        }

        public const int keyInfo	= 1;
        public const int keyWarn	= 2;
        public const int keyError	= 3;
        public const int keyAction	= 4;
        public const int keyNull	= 5;
        public const int keyIdle	= 6;

        /// <summary>
        /// Default display time, in milliseconds, for every message kind.
        /// </summary>
        private const int timInfo       = 1700;

        private Label  lTxt;
        private Label  lCol;
        private List<CxMsg> stack = new List<CxMsg>();

        private System.Windows.Forms.Timer tmr = 
            new System.Windows.Forms.Timer();

        private Mutex mut = new Mutex();

        public Cx(Label lblTxt, Label lblCol=null)
        {
            lTxt = lblTxt;
            lCol = lblCol;
            // With no color label, the text label also takes the background color.
            if (null == lCol) lCol = lblTxt;
            tmr.Interval = timInfo;
            tmr.Tick += new EventHandler(TmrTick);
        }

        /// <summary>
        /// Timer looks at next msg and removes upper one
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void TmrTick(object sender, EventArgs e)
        {
            // Stopped first so that ShowTxt can restart it with the next message's own interval.
            tmr.Stop();
            mut.WaitOne();
            // Removes the message that just expired. If a priority message had pushed another one
            // back, that one is shown again with its full duration.
            stack.RemoveAt(0);
            mut.ReleaseMutex();
            if (stack.Count > 0)
            {
                ShowTxt();
            }
            else
            {
                Idle();
            }
        }

        /// <summary>
        /// System gets back to idle and idle message
        /// </summary>
        public void Idle()
        {
            lCol.BackColor = Cx.colIdle;
            lTxt.Text = "Bereit";
        }

        /// <summary>
        /// Puts in a InfoMessage
        /// </summary>
        /// <param name="txt">displayed Text</param>
        /// <param name="doQueue">false: should not be queued, will be deleted if time is not up, 
        /// else it will be added </param>
        public void Info(string txt, bool doQueue=true, bool pri = false, int duration = timInfo)
        {
            PushMsg(Cx.keyInfo, txt, pri, doQueue, duration);
        }

        public void Warn(string txt, bool pri = false, int duration = timInfo)
        {
            PushMsg(Cx.keyWarn, txt, pri, true, duration);
        }

        public void Error(string txt, int duration = timInfo)
        {
            PushMsg(Cx.keyError, txt, true, true, duration);
        }

        private void PushMsg(int key, string txt, bool pri = false, bool doQueue = true, int duration = timInfo)
        {
            // A message that is not queued is dropped while another is on display, that is, while
            // the timer is running.
            if (tmr.Enabled && !doQueue) return;
            CxMsg m = new CxMsg();
            m.txt = txt                         ;
            m.typ = key                         ;
            m.tim = duration                          ;
            m.col = this.getCol(key)            ;
            m.pri = pri                         ;
            PushMsg(m);
        }

        private void PushMsg(CxMsg msg)
        {
            mut.WaitOne();
            if (msg.pri)
            {
                tmr.Stop();
                // Goes in front of the message on display, which moves to index 1 and resumes
                // after this one.
                stack.Insert(0, msg);
                ShowTxt();
            }
            else
            {
                stack.Add(msg);
                // A stopped timer means nothing is on display, so the message is shown at once.
                if (!tmr.Enabled) ShowTxt();
            }
            mut.ReleaseMutex();
        }

        private void ShowTxt()
        {
            // Requires a non-empty list; both callers guarantee this.
            CxMsg m = stack[0];
            lCol.BackColor = m.col;
            lTxt.Text = m.txt;
            // Lets the labels repaint before the caller continues with work on the UI thread.
            Application.DoEvents();
            tmr.Interval = m.tim;
            tmr.Start();
        }

        /// <summary>
        /// keyAction maps to colWorking. keyNull, keyIdle and any unknown key fall through to
        /// colIdle.
        /// </summary>
        private Color getCol(int typ)
        {
            if (typ == keyInfo) return colInfo;
            else if (typ == keyWarn) return colWarn;
            else if (typ == keyError) return colError;
            else if (typ == keyAction) return colWorking;
            else return colIdle;
        }
    }
}
