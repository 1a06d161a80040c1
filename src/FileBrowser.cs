using System;
using System.IO;
using UnityEngine;
using CompilerGenerated;

/// <summary>
/// File window over Application.persistentDataPath. OpenFileWindow lists the files of one
/// extension and answers OpenFile(path) to this object; SaveFileWindow and ExportFileWindow take a
/// name and answer SaveFile(path) or ExportFile(path), the extension added when missing. The list
/// shows the rows that fit above the buttons; Next shows the following ones, then the first again.
/// </summary>
public class FileBrowser : MonoBehaviour
{
	public bool fileWindowOpen;
	private FileType fileType;
	private string extension = ".s3d";
	private string fileName = String.Empty;
	private string[] files = new string[0];
	private int firstRow;
	private const int Rows = 8;
	private Rect windowRect = new Rect(340, 100, 600, 500);

	void OpenFileWindow(string extension)
	{
		files = Directory.GetFiles(Application.persistentDataPath, "*" + extension);
		Array.Sort(files);
		firstRow = 0;
		Show(FileType.Open, extension);
	}

	void SaveFileWindow()
	{
		Show(FileType.Save, ".s3d");
	}

	void ExportFileWindow()
	{
		Show(FileType.Export, ".obj");
	}

	void Show(FileType type, string extension)
	{
		fileType = type;
		this.extension = extension;
		fileName = String.Empty;
		fileWindowOpen = true;
	}

	void OnGUI()
	{
		if (fileWindowOpen)
		{
			GUI.Window(0, windowRect, WindowFunctionAdapter.Adapt(DrawWindow), fileType + " " + extension);
		}
	}

	void DrawWindow()
	{
		if (fileType == FileType.Open)
		{
			for (int i = firstRow; i < files.Length && i < firstRow + Rows; i++)
			{
				if (GUI.Button(new Rect(20, 40 + (i - firstRow) * 50, 560, 40), Path.GetFileName(files[i])))
				{
					fileWindowOpen = false;
					SendMessage("OpenFile", files[i]);
				}
			}
			if (files.Length > Rows && GUI.Button(new Rect(20, 440, 270, 40), "Next"))
			{
				firstRow = firstRow + Rows < files.Length ? firstRow + Rows : 0;
			}
		}
		else
		{
			fileName = GUI.TextField(new Rect(20, 40, 560, 40), fileName);
			// An empty name is refused and the window stays open.
			if (GUI.Button(new Rect(20, 440, 270, 40), fileType.ToString()) && fileName.Trim().Length > 0)
			{
				string path = Application.persistentDataPath + "/" + fileName.Trim();
				if (!path.EndsWith(extension))
				{
					path += extension;
				}
				fileWindowOpen = false;
				SendMessage(fileType == FileType.Save ? "SaveFile" : "ExportFile", path);
			}
		}
		if (GUI.Button(new Rect(310, 440, 270, 40), "Cancel"))
		{
			fileWindowOpen = false;
		}
	}
}
