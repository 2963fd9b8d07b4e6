using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace SAGAControlsLib1
{
	public delegate void CursorEventHandler(object sender, CursorEventArgs e);
	/// <summary>action 1: the user started playing from the bar, 2: the user paused it</summary>
	public delegate void ReactOnActionDlg(int action, object data);
	public delegate void TimerTickDlg();

	/// <summary>
	/// A move of the cursor or of a delimiter: Start when the mouse takes it, Moving while it is dragged,
	/// End when it is released or set in one go.
	/// </summary>
	public class CursorEventArgs : EventArgs
	{
		public enum CursorState
		{
			Start,
			Moving,
			End,
			BeginSelection = Start,
			Selecting = Moving
		}

		readonly CursorState state;

		public CursorEventArgs(CursorState state)
		{
			this.state = state;
		}

		public CursorState State
		{
			get { return state; }
		}
	}

	/// <summary>
	/// Time slider of the videos: a cursor moving over a range of samples, a left and a right delimiter
	/// bounding the part that is played, and a play timer that moves the cursor from one delimiter to the
	/// other in a loop (when AutoPlayEnabled) and ticks for its owner.
	/// Drag the cursor with the mouse, the delimiters by their triangles below the track; a double click plays or pauses.
	/// </summary>
	public class VideoTrackBar2 : Control
	{
		const int margin = 6;
		const int grip = 5;
		enum Part { None, Cursor, Left, Right }

		long rangeMin = 0, rangeMax = 5000;
		long cursorValue, leftLimitValue, rightLimitValue = 5000;
		long cursorValueStep = 1;
		int sens = 1;
		int playInterval = 40;
		double playbackRate = 1.0;
		bool playing, ticking;
		bool autoPlayEnabled = true;
		bool useAccurateTimer;
		bool signalOnlyIfLastTickProcessed;
		int tickPending;
		Part dragged = Part.None;
		readonly System.Windows.Forms.Timer formsTimer = new System.Windows.Forms.Timer();
		System.Threading.Timer accurateTimer;

		public event CursorEventHandler NewCursorValue;
		public event CursorEventHandler NewLeftDelimitorValue;
		public event CursorEventHandler NewRightDelimitorValue;
		public event ReactOnActionDlg ReactOnAction;
		public event TimerTickDlg TimerTick;

		public VideoTrackBar2()
		{
			SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
			Height = 28;
			formsTimer.Tick += delegate { OnPlayTick(); };
		}

		public long CursorValue
		{
			get { return cursorValue; }
			set { MoveCursor(value, CursorEventArgs.CursorState.End, false); }
		}

		/// <summary>samples moved by one step of MoveCursorSteps and by one tick of the play timer</summary>
		public long CursorValueStep
		{
			get { return cursorValueStep; }
			set { cursorValueStep = value; }
		}

		public long LeftLimitValue
		{
			get { return leftLimitValue; }
			set
			{
				leftLimitValue = InRange(value);
				Invalidate();
			}
		}

		public long RightLimitValue
		{
			get { return rightLimitValue; }
			set
			{
				rightLimitValue = InRange(value);
				Invalidate();
			}
		}

		/// <summary>while playing, the timer moves the cursor itself; otherwise it only ticks</summary>
		public bool AutoPlayEnabled
		{
			get { return autoPlayEnabled; }
			set { autoPlayEnabled = value; }
		}

		/// <summary>a tick of the accurate timer is dropped while the previous one is still being handled</summary>
		public bool SignalOnlyIfLastTickProcessed
		{
			get { return signalOnlyIfLastTickProcessed; }
			set { signalOnlyIfLastTickProcessed = value; }
		}

		/// <summary>true: a thread timer (about 1 ms precision) whose ticks are passed to the UI thread; false: a WinForms timer</summary>
		public bool UseAccurateTimer
		{
			get { return useAccurateTimer; }
			set
			{
				useAccurateTimer = value;
				Retime();
			}
		}

		/// <summary>sets the samples the cursor and the delimiters can take</summary>
		public void SetCursorRange(long min, long max)
		{
			rangeMin = min;
			rangeMax = Math.Max(min, max);
			cursorValue = InRange(cursorValue);
			leftLimitValue = InRange(leftLimitValue);
			rightLimitValue = InRange(rightLimitValue);
			Invalidate();
		}

		public void MoveCursorSteps(int steps)
		{
			MoveCursor(cursorValue + steps * cursorValueStep, CursorEventArgs.CursorState.End, false);
		}

		/// <summary>reverses the way the play timer moves the cursor</summary>
		public void ChangeCursorSens()
		{
			sens = -sens;
		}

		/// <summary>starts or stops playing; the timer runs only if tick is true (the bar leads the playing)</summary>
		public void Play(bool play, bool tick)
		{
			playing = play;
			if (play && tick)
				StartTimer();
			else
				StopTimer();
		}

		/// <summary>time between two ticks of the play timer, in ms</summary>
		public void SetPlayInterval(int interval)
		{
			playInterval = Math.Max(1, interval);
			Retime();
		}

		/// <summary>each step below zero plays 10% faster (shorter ticks), each step above 10% slower</summary>
		public void IncOrDecPlaybackRate(int steps)
		{
			playbackRate *= Math.Pow(steps < 0 ? 1.1 : 0.9, Math.Abs(steps));
			Retime();
		}

		/// <summary>plays again at the interval set by SetPlayInterval</summary>
		public void SetNormalPlaybackRate()
		{
			playbackRate = 1.0;
			Retime();
		}

		long InRange(long value)
		{
			return Math.Max(rangeMin, Math.Min(rangeMax, value));
		}

		/// <summary>moves the cursor and tells it; a drag tells its start and end even when the value stays</summary>
		void MoveCursor(long value, CursorEventArgs.CursorState state, bool always)
		{
			value = InRange(value);
			if (value == cursorValue && !always)
				return;
			cursorValue = value;
			Invalidate();
			if (NewCursorValue != null)
				NewCursorValue(this, new CursorEventArgs(state));
		}

		void MoveDelimitor(Part part, long value, CursorEventArgs.CursorState state)
		{
			bool changed;
			CursorEventHandler handler;
			if (part == Part.Left)
			{
				value = Math.Max(rangeMin, Math.Min(rightLimitValue, value));
				changed = value != leftLimitValue;
				leftLimitValue = value;
				handler = NewLeftDelimitorValue;
			}
			else
			{
				value = Math.Max(leftLimitValue, Math.Min(rangeMax, value));
				changed = value != rightLimitValue;
				rightLimitValue = value;
				handler = NewRightDelimitorValue;
			}
			Invalidate();
			if (handler != null && (changed || state != CursorEventArgs.CursorState.Moving))
				handler(this, new CursorEventArgs(state));
		}

		void StartTimer()
		{
			StopTimer();
			ticking = true;
			int interval = Math.Max(1, (int)Math.Round(playInterval / playbackRate));
			if (useAccurateTimer)
				accurateTimer = new System.Threading.Timer(AccurateTimer_Tick, null, interval, interval);
			else
			{
				formsTimer.Interval = interval;
				formsTimer.Start();
			}
		}

		/// <summary>restarts a running timer with the current settings</summary>
		void Retime()
		{
			if (ticking)
				StartTimer();
		}

		void StopTimer()
		{
			ticking = false;
			formsTimer.Stop();
			if (accurateTimer != null)
			{
				accurateTimer.Dispose();
				accurateTimer = null;
			}
		}

		void AccurateTimer_Tick(object state)
		{
			if (Interlocked.Exchange(ref tickPending, 1) == 1 && signalOnlyIfLastTickProcessed)
				return;
			try
			{
				if (IsHandleCreated)
					BeginInvoke(new MethodInvoker(OnPlayTick));
			}
			catch (InvalidOperationException)
			{
				// the bar is being closed
			}
		}

		/// <summary>one tick of the play timer, in the UI thread</summary>
		void OnPlayTick()
		{
			if (ticking)
			{
				if (autoPlayEnabled)
				{
					long next = cursorValue + sens * cursorValueStep;
					if (next > rightLimitValue)
						next = leftLimitValue;
					else if (next < leftLimitValue)
						next = rightLimitValue;
					MoveCursor(next, CursorEventArgs.CursorState.End, false);
				}
				if (TimerTick != null)
					TimerTick();
			}
			tickPending = 0;
		}

		int ToX(long value)
		{
			return margin + (int)((value - rangeMin) * (Width - 2 * margin) / Math.Max(1, rangeMax - rangeMin));
		}

		long ToValue(int x)
		{
			return InRange(rangeMin + (long)Math.Round((double)(x - margin) * (rangeMax - rangeMin) / Math.Max(1, Width - 2 * margin)));
		}

		int TrackY
		{
			get { return Height / 3; }
		}

		/// <summary>the delimiters are taken by their triangles below the track, the cursor anywhere else</summary>
		Part HitTest(Point p)
		{
			if (p.Y > TrackY + 2)
			{
				int toLeft = ToX(leftLimitValue) - p.X, toRight = p.X - ToX(rightLimitValue);
				if (toLeft >= -1 && toLeft <= grip)
					return Part.Left;
				if (toRight >= -1 && toRight <= grip)
					return Part.Right;
			}
			return Part.Cursor;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left)
				return;
			Focus();
			dragged = HitTest(e.Location);
			if (dragged == Part.Cursor)
				MoveCursor(ToValue(e.X), CursorEventArgs.CursorState.Start, true);
			else
				MoveDelimitor(dragged, ToValue(e.X), CursorEventArgs.CursorState.Start);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (dragged == Part.Cursor)
				MoveCursor(ToValue(e.X), CursorEventArgs.CursorState.Moving, false);
			else if (dragged != Part.None)
				MoveDelimitor(dragged, ToValue(e.X), CursorEventArgs.CursorState.Moving);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			Part part = dragged;
			dragged = Part.None;
			if (part == Part.Cursor)
				MoveCursor(ToValue(e.X), CursorEventArgs.CursorState.End, true);
			else if (part != Part.None)
				MoveDelimitor(part, ToValue(e.X), CursorEventArgs.CursorState.End);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			Play(!playing, true);
			if (ReactOnAction != null)
				ReactOnAction(playing ? 1 : 2, null);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.Clear(BackColor);
			int y = TrackY, left = ToX(leftLimitValue), right = ToX(rightLimitValue), bottom = Height - 2;
			using (Brush played = new SolidBrush(ControlPaint.Light(BackColor)))
				g.FillRectangle(played, left, y - 2, right - left + 1, 5);
			g.DrawLine(SystemPens.ControlDarkDark, margin, y, Width - margin, y);
			using (SolidBrush brush = new SolidBrush(ForeColor))
			{
				g.FillPolygon(brush, new Point[] { new Point(left, y + 3), new Point(left, bottom), new Point(left - grip, bottom) });
				g.FillPolygon(brush, new Point[] { new Point(right, y + 3), new Point(right, bottom), new Point(right + grip, bottom) });
			}
			int x = ToX(cursorValue);
			Rectangle thumb = new Rectangle(x - 3, 1, 7, y * 2 - 2);
			g.FillRectangle(playing ? Brushes.OrangeRed : SystemBrushes.Highlight, thumb);
			g.DrawRectangle(SystemPens.ControlDarkDark, thumb);
			base.OnPaint(e);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				StopTimer();
				formsTimer.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
