// Stand-in for the Unimgpicker device image picker (namespace Kakera): Show "picks" the file named by the
// UNIMGPICKER_FILE setting and raises Completed with its path, or Failed("no image") when the setting is
// unset or the file is missing. Own code.
using System;
using System.IO;
using UnityEngine;

namespace Kakera
{
	public class Unimgpicker : MonoBehaviour
	{
		public delegate void ImageDelegate(string path);
		public delegate void ErrorDelegate(string message);

		public event ImageDelegate Completed;
		public event ErrorDelegate Failed;

		public void Show(string title, string outputFileName, int maxSize)
		{
			string path = Environment.GetEnvironmentVariable("UNIMGPICKER_FILE");
			if (!string.IsNullOrEmpty(path) && File.Exists(path))
			{
				if (Completed != null) Completed(Path.GetFullPath(path));
			}
			else if (Failed != null)
			{
				Failed("no image");
			}
		}
	}
}
