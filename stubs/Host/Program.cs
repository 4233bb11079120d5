// Stand-in for the Welririx framework's web front: the console start.
using System;

namespace Welririx.Host
{
	public static class Program
	{
		/// <summary>Host.exe --data FILE [--user EMPLOYEEID] [--access CODE,CODE...]; then one command a line on stdin.</summary>
		public static int Main(string[] args)
		{
			string sData = null, sUser = null, sAccess = null;
			for (int i = 0; i + 1 < args.Length; i += 2)
			{
				switch (args[i])
				{
					case "--data": sData = args[i + 1]; break;
					case "--user": sUser = args[i + 1]; break;
					case "--access": sAccess = args[i + 1]; break;
				}
			}
			if (sData == null)
			{
				Console.Error.WriteLine("usage: Host.exe --data FILE [--user EMPLOYEEID] [--access CODE,CODE...]");
				return 2;
			}
			Shell oShell = new Shell(sData, sUser, sAccess);
			string sLine;
			while ((sLine = Console.ReadLine()) != null)
				Console.WriteLine("$ " + sLine + Environment.NewLine + oShell.Execute(sLine));
			return 0;
		}
	}
}
