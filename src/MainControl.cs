/*
 * A number puzzle: the player starts at 0 and must reach a target using only +1 and x2 within a
 * fixed click budget. MyNewTask computes the smallest possible budget and resets the value, the
 * counters and the program listing. Each button press goes through MySetValue and then MyClick,
 * which records the step and spends one click; MyShowResult then shows the win picture or plays a
 * sound. While the value is 0, typing two digits starts a task with that number as the target. The
 * Answer button replays an optimal press sequence for the current target.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CrazyCalc
{
	/// <summary>
	/// Главное окно игры.
	/// </summary>
	public class MainControl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// The trailing space indents every listing line by one space, matching the leading space
		/// MyNewTask puts before the first line.
		/// </summary>
		private const string crlf = "\r\n ";
		private const string c_comment = "// ";
		private System.Windows.Forms.PictureBox picWin;
		private System.Windows.Forms.Label lblNumber;
		private System.Windows.Forms.Button btnAnswer;
		private System.Windows.Forms.TextBox txtPgm;
		private System.Windows.Forms.Button btnPlus;
		private System.Windows.Forms.Button btnMul;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.TextBox txtRules;
		private System.Windows.Forms.Button btnNewTask;
		private System.Windows.Forms.Label lblGoal;
		private System.Windows.Forms.Label lblLeft;
		private System.Windows.Forms.ProgressBar barLeft;
		private System.Windows.Forms.Button btnReset;
		private System.Windows.Forms.Button btnDevice;
		/// <summary>
		/// Освободить все используемые ресурсы.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainControl));
			this.lblNumber = new System.Windows.Forms.Label();
			this.btnAnswer = new System.Windows.Forms.Button();
			this.txtPgm = new System.Windows.Forms.TextBox();
			this.btnPlus = new System.Windows.Forms.Button();
			this.btnMul = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.picWin = new System.Windows.Forms.PictureBox();
			this.txtRules = new System.Windows.Forms.TextBox();
			this.btnNewTask = new System.Windows.Forms.Button();
			this.lblGoal = new System.Windows.Forms.Label();
			this.lblLeft = new System.Windows.Forms.Label();
			this.barLeft = new System.Windows.Forms.ProgressBar();
			this.btnReset = new System.Windows.Forms.Button();
			this.btnDevice = new System.Windows.Forms.Button();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picWin)).BeginInit();
			this.SuspendLayout();
			// 
			// lblNumber
			// 
			this.lblNumber.ForeColor = System.Drawing.Color.White;
			resources.ApplyResources(this.lblNumber, "lblNumber");
			this.lblNumber.Name = "lblNumber";
			// 
			// btnAnswer
			// 
			this.btnAnswer.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.btnAnswer, "btnAnswer");
			this.btnAnswer.Name = "btnAnswer";
			this.btnAnswer.UseVisualStyleBackColor = false;
			this.btnAnswer.Click += new System.EventHandler(this.btnAnswer_Click);
			// 
			// txtPgm
			// 
			this.txtPgm.BackColor = System.Drawing.SystemColors.Info;
			resources.ApplyResources(this.txtPgm, "txtPgm");
			this.txtPgm.Name = "txtPgm";
			this.txtPgm.ReadOnly = true;
			// 
			// btnPlus
			// 
			this.btnPlus.BackColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.btnPlus, "btnPlus");
			this.btnPlus.Name = "btnPlus";
			this.btnPlus.UseVisualStyleBackColor = false;
			this.btnPlus.Click += new System.EventHandler(this.btnPlus_Click);
			// 
			// btnMul
			// 
			this.btnMul.BackColor = System.Drawing.Color.LightGray;
			resources.ApplyResources(this.btnMul, "btnMul");
			this.btnMul.Name = "btnMul";
			this.btnMul.UseVisualStyleBackColor = false;
			this.btnMul.Click += new System.EventHandler(this.btnMul_Click);
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.DarkGreen;
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Controls.Add(this.picWin);
			this.panel1.Controls.Add(this.lblNumber);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// picWin
			// 
			this.picWin.Image = global::CrazyCalc.Properties.Resources.frog;
			resources.ApplyResources(this.picWin, "picWin");
			this.picWin.Name = "picWin";
			this.picWin.TabStop = false;
			// 
			// txtRules
			// 
			this.txtRules.BackColor = System.Drawing.Color.WhiteSmoke;
			resources.ApplyResources(this.txtRules, "txtRules");
			this.txtRules.Name = "txtRules";
			this.txtRules.ReadOnly = true;
			// 
			// btnNewTask
			// 
			this.btnNewTask.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.btnNewTask, "btnNewTask");
			this.btnNewTask.Name = "btnNewTask";
			this.btnNewTask.UseVisualStyleBackColor = false;
			this.btnNewTask.Click += new System.EventHandler(this.btnNewTask_Click);
			// 
			// lblGoal
			// 
			resources.ApplyResources(this.lblGoal, "lblGoal");
			this.lblGoal.Name = "lblGoal";
			// 
			// lblLeft
			// 
			resources.ApplyResources(this.lblLeft, "lblLeft");
			this.lblLeft.Name = "lblLeft";
			// 
			// barLeft
			// 
			resources.ApplyResources(this.barLeft, "barLeft");
			this.barLeft.Name = "barLeft";
			this.barLeft.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			// 
			// btnReset
			// 
			this.btnReset.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.btnReset, "btnReset");
			this.btnReset.Name = "btnReset";
			this.btnReset.UseVisualStyleBackColor = false;
			this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
			// 
			// btnDevice
			// 
			this.btnDevice.BackColor = System.Drawing.Color.Silver;
			resources.ApplyResources(this.btnDevice, "btnDevice");
			this.btnDevice.Name = "btnDevice";
			this.btnDevice.UseVisualStyleBackColor = false;
			// 
			// MainControl
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnAnswer);
			this.Controls.Add(this.txtPgm);
			this.Controls.Add(this.btnPlus);
			this.Controls.Add(this.btnMul);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.txtRules);
			this.Controls.Add(this.btnNewTask);
			this.Controls.Add(this.lblGoal);
			this.Controls.Add(this.lblLeft);
			this.Controls.Add(this.barLeft);
			this.Controls.Add(this.btnReset);
			this.Controls.Add(this.btnDevice);
			this.Name = "MainControl";
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.picWin)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		/// <summary>
		/// Генератор случайных чисел.
		/// </summary>
		private System.Random m_rnd = new System.Random();
		/// <summary>
		/// Прибавление на каждом шагу.
		/// </summary>
		private int m_inc = 1;
		/// <summary>
		/// Умножение на каждом шагу.
		/// </summary>
		private int m_mul = 2;
		/// <summary>
		/// Предыдущее нажатие на цифру.
		/// </summary>
		private int m_lastKeyDigit = 0;
		/// <summary>
		/// Главное окно игры.
		/// </summary>
		public MainControl()
		{
			// The InitializeComponent() call is required for Windows Forms designer support.
			InitializeComponent();
			// The designer text of lblLeft and txtRules is kept as format templates ({0} clicks;
			// {0} target and {1} clicks). It must be read before MyNewTask, which overwrites both
			// texts.
			m_sClicks = lblLeft.Text;
			m_rules = txtRules.Text;
			MyNewTask(91);
			// Only direct children get the handler, so controls inside panel1 do not pass key
			// presses here.
			foreach (Control ctl in this.Controls)
			{
				ctl.KeyPress += new KeyPressEventHandler(MyKeyPress);
			}
		}
		/// <summary>
		/// Нажатие цифровой кнопки клавиатуры.
		/// </summary>
		/// <param name="sender">Отправитель события.</param>
		/// <param name="e">Какая клавиша нажата.</param>
		private void MyKeyPress(object sender, KeyPressEventArgs e)
		{
			MyStopAllSounds();
			// Digits count only while the value is 0, which also stays true after x2 presses from
			// 0. Any other key, or any key once the value is nonzero, drops a pending first digit.
			if (0 == m_v && char.IsDigit(e.KeyChar))
			{	// Введена цифра.
				int n = e.KeyChar - '0';
				// A leading 0 leaves m_lastKeyDigit at 0, so it is ignored. Typing 4 then 7 starts
				// target 47, and typed targets fall in 10..99.
				if (0 < m_lastKeyDigit)
				{	// Было уже введено.
					MyNewTask(m_lastKeyDigit * 10 + n);
					m_lastKeyDigit = 0;
				}
				else
				{	// Еще не было,
					m_lastKeyDigit = n;	// Запоминаем первую цифру
				}
			}
			else
			{
				m_lastKeyDigit = 0;
			}
		}
		/// <summary>
		/// Все действия при изменении текущего значения.
		/// Прямое присваивание только здесь!
		/// </summary>
		/// <param name="v">Новое значение.</param>
		private void MySetValue(int v)
		{
			m_v = v;
			lblNumber.Text = m_v.ToString();
		}
		/// <summary>
		/// Достигнут результат.
		/// </summary>
		private void MyShowResult()
		{
			// A match is checked first, so a match on the last click counts as a win rather than a
			// failure.
			picWin.Visible = m_v == m_target;
			if (picWin.Visible)
				MyPlaySound(s_success);
			else
				if (0 == m_clicksLeft)
				MyPlaySound(s_failure);
		}
		/// <summary>
		/// Действия при любом нажатии кнопки калькулятора.
		/// </summary>
		/// <param name="cmd">Моя команда.</param>
		private void MyClick(string cmd)
		{
			// MySetValue has already run, so the comment line holds the value after this step.
			// From 0, +1 appends "+1" and "// 1".
			m_program += crlf + cmd + crlf + c_comment + m_v;
			MyShowProgram();
			MySetClicks(m_clicksLeft - 1);
		}
		/// <summary>
		/// Изменение количества оставшихся доступных нажатий.
		/// </summary>
		/// <param name="v">Новое количество.</param>
		private void MySetClicks(int v)
		{
			// Value must stay within 0..Maximum. Disabling both buttons at 0 keeps presses from
			// pushing the count below zero.
			barLeft.Value = v;
			lblLeft.Text = string.Format(m_sClicks, v);
			m_clicksLeft = v;
			btnMul.Enabled = 0 < v;
			btnPlus.Enabled = btnMul.Enabled;
		}
		/// <summary>
		/// Текстовый шаблон для количества оставшихся нажатий.
		/// </summary>
		private readonly string m_sClicks;
		/// <summary>
		/// Текстовый шаблон для правил.
		/// </summary>
		private readonly string m_rules;
		/// <summary>
		/// Начать новую игру с новой задачей.
		/// </summary>
		/// <param name="target">Целевое значение.</param>
		private void MyNewTask(int target)
		{
			m_target = target;
			int v = target;
			int clicks;
			// Undoes the game backwards: halve when even, subtract one when odd, so clicks is the
			// fewest presses that reach the target. For 91: 91→90→45→44→22→11→10→5→4→2→1→0 takes
			// 11 steps.
			for (clicks = 0; 0 < v; ++clicks)
			{
				if (1 == (v & 1))
					--v;
				else
					v /= 2;
			}
			lblGoal.Text = "= " + m_target;
			// Maximum is set before MySetClicks assigns Value, so that Value stays within the new
			// range.
			barLeft.Maximum = clicks;
			MySetClicks(clicks);
			MySetValue(0);
			txtRules.Text = string.Format(m_rules, m_target, m_clicksLeft);
			picWin.Visible = false;
			// While the target is unreached, the listing ends with a "??" placeholder line and the
			// target value. MyShowProgram drops this tail once the value matches.
			m_programTail = crlf + "??" + crlf + c_comment + m_target;
			m_program = " " + c_comment + "0";
			btnReset.Enabled = true;
			MyShowProgram();
		}
		/// <summary>
		/// Текущее значение переменной v.
		/// </summary>
		private int m_v;
		/// <summary>
		/// Целевое значение переменной v.
		/// </summary>
		private int m_target;
		/// <summary>
		/// Произведенная программа.
		/// </summary>
		private string m_program;
		/// <summary>
		/// Окончание программы, показываемое до достижения цели.
		/// </summary>
		private string m_programTail;
		/// <summary>
		/// Количество шагов, доступное для произведения программы. 
		/// </summary>
		private int m_clicksLeft;
		private void MyShowProgram()
		{
			txtPgm.Text = m_program + (m_v == m_target ? string.Empty : m_programTail);
		}
		/// <summary>
		/// Нажатие кнопки +.
		/// </summary>
		private void MyClickInc()
		{
			MySetValue(m_v + m_inc);
			MyClick("+1");
		}
		/// <summary>
		/// Нажатие кнопки *.
		/// </summary>
		private void MyClickMul()
		{
			MySetValue(m_v * m_mul);
			MyClick("x2");
		}
		private void btnPlus_Click(object sender, System.EventArgs e)
		{
			MyStopAllSounds();
			MyClickInc();
			MyShowResult();
		}
		private void btnMul_Click(object sender, System.EventArgs e)
		{
			MyStopAllSounds();
			MyClickMul();
			MyShowResult();
		}
		private void btnReset_Click(object sender, System.EventArgs e)
		{
			MyStopAllSounds();
			MyNewTask(m_target);
		}
		private void btnNewTask_Click(object sender, System.EventArgs e)
		{
			MyStopAllSounds();
			// Next(90) yields 0..89, so new targets are 9..98.
			MyNewTask(9 + m_rnd.Next(90));
		}
		private void btnAnswer_Click(object sender, System.EventArgs e)
		{
			MyStopAllSounds();
			MyNewTask(m_target);
			int bit;
			// The loop stops at the first power of two above the target; for 91 that is 128.
			// Shifting right by two gives 32, the bit just below the leading 64.
			for (bit = 1; bit <= m_target; bit <<= 1)
			{
			}
			bit >>= 2;
			// The first +1 produces the leading binary 1. Each later step shifts in one bit with
			// x2 and adds 1 when that bit is set. For 91: 1, 2, 4, 5, 10, 11, 22, 44, 45, 90, 91,
			// which is 11 clicks and exactly the budget MyNewTask computed.
			MyClickInc();	// +1
			for (; 0 < bit; bit >>= 1)
			{
				MyClickMul();	// x2
				if (0 != (bit & m_target))
					MyClickInc();	// +1
			}
			// MyNewTask is the only place that re-enables Reset.
			btnReset.Enabled = false;
		}
		/// <summary>
		/// A null player (no sound file) is skipped, and any exception from playback is swallowed.
		/// </summary>
		private static void MyPlaySound(System.Media.SoundPlayer player)
		{
			if (null != player)
			{
				try
				{
					player.Play();
				}
				catch (Exception)
				{
				}
			}
		}
		private static void MyStopSound(System.Media.SoundPlayer player)
		{
			if (null != player)
			{
				try
				{
					player.Stop();
				}
				catch (Exception)
				{
				}
			}
		}
		private static void MyStopAllSounds()
		{
			MyStopSound(s_failure);
			MyStopSound(s_success);
		}
		/// <summary>
		/// Both players are created once per type. MySound yields null when the .wav file is
		/// missing or setup throws, which turns play and stop into no-ops.
		/// </summary>
		private static readonly System.Media.SoundPlayer s_success = MySound("success");
		private static readonly System.Media.SoundPlayer s_failure = MySound("failure");
		private static System.Media.SoundPlayer MySound(string sound)
		{
			try
			{
				// The file is the name plus ".wav" in the application base directory, for example
				// success.wav.
				System.IO.FileInfo info = new System.IO.FileInfo(
						System.IO.Path.Combine(
						System.AppDomain.CurrentDomain.BaseDirectory
						, sound) + ".wav");
				if (!info.Exists)
					return null;
				System.Media.SoundPlayer player = new System.Media.SoundPlayer(info.FullName);
				// LoadAsync starts loading the sound in the background, so construction does not
				// wait for the file to be read.
				player.LoadAsync();
				return player;
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
