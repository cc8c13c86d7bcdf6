/*
 * Starts the game by running its main window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace CrazyCalc
{
	/// <summary>
	/// Запуск игры.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new MainForm());
		}
	}
}
