/*
 * Drives the game through its real window, clicking the +1 and x2 buttons from a key string and
 * feeding typed characters to the key handler. Each test gets a fresh MainForm, shown in the
 * constructor and disposed afterwards, so no state carries between tests. Tests then check labels,
 * the progress bar, buttons and the transcript, looking each control up by name.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CrazyCalc.Tests
{
	/// <summary>
	/// Задачи игры, как их видит игрок в окне, запущенном как в Program.
	/// </summary>
	public class GameTests : IDisposable
	{
		private readonly MainForm m_form = new MainForm();

		public GameTests()
		{
			// Showing the form matters: a control's Visible reads false while its form is hidden,
			// so the frog checks would fail.
			m_form.Show();
		}

		public void Dispose()
		{
			m_form.Dispose();
		}

		private T Find<T>(string name) where T : Control
		{
			// Searches nested containers too and takes the first match; a missing name throws
			// instead of returning null.
			return (T)m_form.Controls.Find(name, true)[0];
		}

		private string Text(string name)
		{
			return Find<Control>(name).Text;
		}

		/// <summary>
		/// Нажимает кнопки по строке: '+' это +1, '*' это x2.
		/// </summary>
		private void Press(string keys)
		{
			foreach (char key in keys)
				Find<Button>(key == '+' ? "btnPlus" : "btnMul").PerformClick();
		}

		/// <summary>
		/// Клавиша, пришедшая кнопке с фокусом.
		/// </summary>
		private void TypeKeys(string chars)
		{
			// OnKeyPress is protected, so reflection calls it directly, as if the focused New Task
			// button had received each character.
			MethodInfo onKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (char c in chars)
				onKeyPress.Invoke(Find<Button>("btnNewTask"), new object[] { new KeyPressEventArgs(c) });
		}

		[Fact]
		public void StartsOnTarget91With11Presses()
		{
			Assert.Equal("= 91", Text("lblGoal"));
			Assert.Equal("0", Text("lblNumber"));
			Assert.Contains("11", Text("lblLeft"));
			Assert.Contains("91", Text("txtRules"));
			Assert.Contains("11", Text("txtRules"));
			Assert.Equal(" // 0\r\n ??\r\n // 91", Text("txtPgm"));
		}

		[Fact]
		public void PlusAndTimesCountDownAndLockAtZero()
		{
			Press("+*");
			Assert.Equal("2", Text("lblNumber"));
			Assert.Equal(" // 0\r\n +1\r\n // 1\r\n x2\r\n // 2\r\n ??\r\n // 91", Text("txtPgm"));
			Assert.Contains("9", Text("lblLeft"));
			Assert.Equal(9, Find<ProgressBar>("barLeft").Value);
			Press("+++++++++");
			Assert.Equal("11", Text("lblNumber"));
			Assert.Contains("0", Text("lblLeft"));
			// Eleven presses end at 11, not 91, so both buttons lock and no frog shows.
			Assert.False(Find<Button>("btnPlus").Enabled);
			Assert.False(Find<Button>("btnMul").Enabled);
			Assert.False(Find<PictureBox>("picWin").Visible);
		}

		[Fact]
		public void ReachingTargetShowsFrog()
		{
			// Trace: 1, 2, 4, 5, 10, 11, 22, 44, 45, 90, 91, using exactly the eleven allowed
			// presses.
			Press("+**+*+**+*+");
			Assert.Equal("91", Text("lblNumber"));
			Assert.True(Find<PictureBox>("picWin").Visible);
			Assert.EndsWith("+1\r\n // 91", Text("txtPgm"));
			Assert.DoesNotContain("??", Text("txtPgm"));
		}

		[Fact]
		public void ResetRestartsSameTarget()
		{
			Press("+**");
			Find<Button>("btnReset").PerformClick();
			Assert.Equal("0", Text("lblNumber"));
			Assert.Equal("= 91", Text("lblGoal"));
			Assert.Equal(11, Find<ProgressBar>("barLeft").Value);
			Assert.Equal(" // 0\r\n ??\r\n // 91", Text("txtPgm"));
		}

		[Fact]
		public void NewTaskPicksTargetFrom9To98WithFewestPresses()
		{
			for (int i = 0; i < 500; ++i)
			{
				Find<Button>("btnNewTask").PerformClick();
				// Substring skips the leading equals sign and space of the goal label.
				int target = int.Parse(Text("lblGoal").Substring(2));
				Assert.InRange(target, 9, 98);
				// Наименьшее число нажатий: по x2 на каждый разряд после старшего и по +1 на каждую единицу.
				string bits = Convert.ToString(target, 2);
				// For 91, binary 1011011 gives six doublings plus five ones, eleven presses.
				Assert.Equal(bits.Length - 1 + bits.Replace("0", "").Length, Find<ProgressBar>("barLeft").Value);
			}
		}

		[Fact]
		public void AnswerPlaysShortestProgram()
		{
			Find<Button>("btnAnswer").PerformClick();
			Assert.Equal("91", Text("lblNumber"));
			Assert.Equal(0, Find<ProgressBar>("barLeft").Value);
			Assert.EndsWith("// 91", Text("txtPgm"));
			Assert.DoesNotContain("??", Text("txtPgm"));
			Assert.False(Find<Button>("btnReset").Enabled);
		}

		[Fact]
		public void TwoDigitsAtZeroSetTarget()
		{
			TypeKeys("42");
			Assert.Equal("= 42", Text("lblGoal"));
			// 42 is 101010 in binary: five doublings and three ones make eight.
			Assert.Equal(8, Find<ProgressBar>("barLeft").Value);
			Assert.Contains("8", Text("lblLeft"));
		}

		[Fact]
		public void KeysThatDoNotMakeTwoDigitsAtZero()
		{
			// Не цифра между цифрами отбрасывает первую.
			TypeKeys("4x2");
			// The x drops the pending 4, so only 2 waits and the goal stays 91.
			Assert.Equal("= 91", Text("lblGoal"));
			TypeKeys("5");
			Assert.Equal("= 25", Text("lblGoal"));
			// Ведущий 0 не запоминается.
			TypeKeys("04");
			// Only 4 is held after the zero, so the goal is unchanged until the 2 arrives.
			Assert.Equal("= 25", Text("lblGoal"));
			TypeKeys("2");
			Assert.Equal("= 42", Text("lblGoal"));
			// При значении не 0 цифры ничего не меняют.
			Press("+");
			TypeKeys("37");
			Assert.Equal("= 42", Text("lblGoal"));
			Assert.Equal("1", Text("lblNumber"));
		}
	}
}
