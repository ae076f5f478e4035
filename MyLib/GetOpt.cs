/*
 * Parses "-name" command-line options against the names registered by SetOpts, which must be
 * called before Parse. Parse records each option it finds, together with its argument or null, and
 * the query methods read that record.
 */
using System.Collections.Generic;

namespace MyLib.Console
{
	/// <summary>
	/// コマンドライン引数の解析。SetOpts で "x" は引数なし、"x=?" は引数を取ることができるオプション。
	/// オプションは "-x" と書き、引数はその次に置く。
	/// </summary>
	public class GetOpt
	{
		private string[] args;
		private Dictionary<string, bool> options = new Dictionary<string, bool>();
		private Dictionary<string, string> defined = new Dictionary<string, string>();

		public GetOpt(string[] args)
		{
			this.args = args;
		}

		public void SetOpts(params string[] opts)
		{
			foreach (string opt in opts)
			{
				if (opt.EndsWith("=?"))
				{
					// The "=?" suffix is stripped, so "o=?" registers "o" as taking an argument.
					// Registering the same name again replaces the earlier entry.
					options[opt.Substring(0, opt.Length - 2)] = true;
				}
				else
				{
					options[opt] = false;
				}
			}
		}

		/// <summary>
		/// 知らないオプションがあれば ArgumentException。それまでに読んだオプションは残る。
		/// </summary>
		public void Parse()
		{
			defined.Clear();
			for (int i = 0; i < args.Length; i++)
			{
				if (!args[i].StartsWith("-") || args[i].Length < 2)
				{
					continue;
				}
				string name = args[i].Substring(1);
				if (!options.ContainsKey(name))
				{
					throw new System.ArgumentException("不明なオプション: " + args[i]);
				}
				string arg = null;
				// An argument is taken only when the next word does not start with "-". With "o=?"
				// registered, {"-o", "out.txt", "in.txt"} gives o = "out.txt" and skips "in.txt".
				if (options[name] && i + 1 < args.Length && !args[i + 1].StartsWith("-"))
				{
					arg = args[++i];
				}
				// If an option appears more than once, its last occurrence wins.
				defined[name] = arg;
			}
		}

		public bool IsDefined(string name)
		{
			return defined.ContainsKey(name);
		}

		public bool HasArgument(string name)
		{
			return IsDefined(name) && defined[name] != null;
		}

		public string GetOptionArg(string name)
		{
			return HasArgument(name) ? defined[name] : null;
		}
	}
}
