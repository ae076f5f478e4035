/*
 * Holds progress bar state in public fields; Reset sets text, maximum and step and zeroes the
 * value, and PerformStep advances by Step, capped at Max.
 */
using System;

namespace keygraph.lib
{
	public class Progress
	{
		public Progress()
		{
		}

		/// <summary>
		/// プログレスを初期化する
		/// </summary>
		/// <param name="statetext">状態表示のテキストまたはnull</param>
		/// <param name="max">プログレスバーの最大値</param>
		/// <param name="step">プログレスバーを一つ進める大きさ</param>
		public void Reset(string statetext, int max, int step)
		{
			this.StateText = statetext;
			this.Max = max;
			this.Step = step;
			this.Value = 0;
		}

		public string StateText;

		public int Max = 0;

		public int Step = 0;

		public int Value = 0;

		public void PerformStep()
		{
			this.Value += this.Step;
			// With Max 10 and Step 4, successive calls give 4, 8, then 10.
			if (this.Value > this.Max)
			{
				this.Value = this.Max;
			}
		}
	}
}
