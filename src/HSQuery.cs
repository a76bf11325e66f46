using UnityEngine;
using System.Diagnostics;

public class HSQuery : MonoBehaviour {
	
	/// <summary>
	/// Starts a windowless process with all three streams redirected; the caller owns the returned
	/// Process.
	/// </summary>
	public static Process shellp(string filename, string arguments)
	{
	  Process exProc = new Process();
	  exProc.StartInfo.FileName = filename;
	  exProc.StartInfo.Arguments = arguments;
	  exProc.StartInfo.CreateNoWindow = true;
	  exProc.StartInfo.UseShellExecute = false;
	  exProc.StartInfo.RedirectStandardOutput = true;
	  exProc.StartInfo.RedirectStandardInput = true;
	  exProc.StartInfo.RedirectStandardError = true;
	  exProc.Start();
	  return exProc;
	}
	public static string shell(string filename, string arguments)
	{
	  Process exProc = shellp(filename, arguments);
	  // Drains stderr in the background and reads stdout to the end before waiting, so the child
	  // cannot block on a full pipe.
	  exProc.BeginErrorReadLine();
	  string exOut = (exProc.StandardOutput).ReadToEnd();
	  exProc.WaitForExit();
	  exProc.Close();
	  return exOut;
	}
}
