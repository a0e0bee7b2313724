/*
 * Shows a progress dialog for a long-running task. Callers drive it through the Set*State methods,
 * which update the bar, the single button and the message label, and record a TaskState that
 * OnFormClosing and the button handler consult. While running, a one-second timer rewrites the
 * label with the elapsed time and the owner window is disabled. Closing hides and resets the form
 * rather than destroying it, so one instance can be reused. Owner must be non-null before
 * SetRunningState, closing or the end states, since they dereference it.
 */
namespace RenvoRo
{
    using System;
    using System.Windows.Forms;

    public class ProgressForm : Form
    {
        #region Timer

        private Action _onStop;
        private Timer _clock;
        private const int clockInterval = 1000;
        private DateTime _beginning;

        private TimeSpan ELapsedTime { get { return DateTime.Now - _beginning; } }

        private void RunTimer()
        {
            // The start time is recorded before any old timer is replaced, so repeated calls
            // restart the count and never leave two timers ticking.
            _beginning = DateTime.Now;
            StopTimer();

            // Enabled starts the timer at once, but the first tick comes after 1000 ms, so the
            // previous label text stays for about a second.
            _clock = new Timer
            {
                Interval = clockInterval,
                Enabled = true
            };
            _clock.Tick += OnClockTick;
        }

        /// <summary>
        /// After disposal the field is set to null, which makes further calls a no-op.
        /// </summary>
        private void StopTimer()
        {
            if (_clock != null)
            {
                _clock.Stop();
                _clock.Dispose();
                _clock = null;
            }
        }

        #endregion

        private System.ComponentModel.IContainer components;
        private Button buttonStopCalc;
        private ProgressBar progressBar;
        private Label labelMessage;

        private enum TaskState { Running, Failed, Completed, Error, Initial, Cancelled }
        private TaskState _taskState = TaskState.Initial;

        public ProgressForm(Action OnStop)
        {
            InitializeComponent();
            _onStop = OnStop;
        }

        private void ProgressForm_Load(object sender, EventArgs e)
        {
            SetInitialState();
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // While running, the close is refused. In any other state it is still cancelled, but
            // the form is hidden and reset so the same instance can be shown again.
            switch (_taskState)
            {
                case TaskState.Running:
                    e.Cancel = true;
                    base.OnFormClosing(e);
                    return;
                default:
                    Hide();
                    e.Cancel = true;
                    SetInitialState();
                    break;
            }

            base.OnFormClosing(e);
            Owner.Enabled = true;
        }

        private void SetInitialState()
        {
            StopTimer();
            progressBar.Value = 0;
            buttonStopCalc.Text = Properties.Resources.Str_Cancel;
            buttonStopCalc.Enabled = false;

            _taskState = TaskState.Initial;
        }

        public void SetProgressValue(int v)
        {
            // Updates are dropped while hidden and when out of range, because ProgressBar.Value
            // throws outside Minimum..Maximum. With 0..100, a value of 150 is ignored.
            if (!Visible) return;

            if (v < progressBar.Minimum || v > progressBar.Maximum) return;
            progressBar.Value = v;
        }

        public void SetRunningState()
        {
            RunTimer();

            Owner.Enabled = false;
            progressBar.Value = 0;
            // Marquee style animates without showing Value, so progress is signalled by motion and
            // elapsed time.
            progressBar.Style = ProgressBarStyle.Marquee;
            buttonStopCalc.Text = Properties.Resources.Str_Cancel;
            buttonStopCalc.Enabled = true;

            _taskState = TaskState.Running;
        }

        public void SetCompletedState()
        {
            StopTimer();
            progressBar.Value = 100;
            buttonStopCalc.Text = Properties.Resources.Str_Close;
            buttonStopCalc.Enabled = true;
            progressBar.Style = ProgressBarStyle.Continuous;
            labelMessage.Text = Properties.Resources.Str_SetCompletedState;
            // A completed run hides at once and hands focus back to the owner, while Failed and
            // Error stay visible until the user presses Close.
            Hide();
            Owner.Enabled = true;
            Owner.Focus();

            _taskState = TaskState.Completed;
        }

        public void SetFailedState()
        {
            StopTimer();
            progressBar.Style = ProgressBarStyle.Continuous;
            buttonStopCalc.Text = Properties.Resources.Str_Close;
            buttonStopCalc.Enabled = true;
            labelMessage.Text = Properties.Resources.Str_SetFailedState;

            _taskState = TaskState.Failed;
        }

        public void SetErrorState()
        {
            StopTimer();
            progressBar.Style = ProgressBarStyle.Continuous;
            buttonStopCalc.Text = Properties.Resources.Str_Close;
            buttonStopCalc.Enabled = true;
            labelMessage.Text = Properties.Resources.Str_SetErrorState;

            _taskState = TaskState.Error;
        }

        public void SetCancelledState()
        {
            StopTimer();
            progressBar.Style = ProgressBarStyle.Continuous;
            buttonStopCalc.Text = Properties.Resources.Str_Close;
            buttonStopCalc.Enabled = true;
            labelMessage.Text = Properties.Resources.Str_SetCancelledState;
            Hide();
            Owner.Enabled = true;
            Owner.Focus();

            _taskState = TaskState.Cancelled;
        }

        private void ButtonStopCalc_Click(object sender, EventArgs e)
        {
            // Stopping the timer first keeps the next tick from overwriting the stop message, and
            // disabling the button blocks repeat stop requests. The state remains Running, so
            // closing is still refused until a caller sets another state. Initial and Completed
            // clicks do nothing.
            switch (_taskState)
            {
                case TaskState.Running:
                    StopTimer();
                    labelMessage.Text = Properties.Resources.Str_StopCalc;
                    buttonStopCalc.Enabled = false;

                    _onStop();
                    break;
                case TaskState.Error:
                case TaskState.Failed:
                case TaskState.Cancelled:
                    Hide();
                    Owner.Enabled = true;
                    Owner.Focus();
                    break;
            }
        }

        private void OnClockTick(object sender, EventArgs e)
        {
            ShowElapsedTime(DateTime.Now - _beginning);
        }

        private void ShowElapsedTime(TimeSpan elapsed)
        {
            // The hh specifier is the hour component only, so whole days are dropped: 1 day 2
            // hours shows as 02:00:00.
            labelMessage.Text = string.Format("{0}: {1:hh\\:mm\\:ss}",
                RenvoRo.Properties.Resources.Str_ElapsedTime, elapsed);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ApplyResources loads each control's localized text and layout before the fixed
        /// properties below are set.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressForm));
            buttonStopCalc = new Button();
            progressBar = new ProgressBar();
            labelMessage = new Label();
            SuspendLayout();
            // 
            // buttonStopCalc
            // 
            resources.ApplyResources(buttonStopCalc, "buttonStopCalc");
            buttonStopCalc.Name = "buttonStopCalc";
            buttonStopCalc.UseVisualStyleBackColor = true;
            buttonStopCalc.Click += ButtonStopCalc_Click;
            // 
            // progressBar
            // 
            resources.ApplyResources(progressBar, "progressBar");
            progressBar.Name = "progressBar";
            progressBar.Style = ProgressBarStyle.Marquee;
            // 
            // labelMessage
            // 
            resources.ApplyResources(labelMessage, "labelMessage");
            labelMessage.Name = "labelMessage";
            // 
            // ProgressForm
            // 
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Dpi;
            Controls.Add(labelMessage);
            Controls.Add(buttonStopCalc);
            Controls.Add(progressBar);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ProgressForm";
            ShowIcon = false;
            ShowInTaskbar = false;
            Load += ProgressForm_Load;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
