/*
 * At start, writes the names of the .s3d files in persistentDataPath into test.s3d there. Pressing
 * the Menu key sets writeFile, and the next OnGUI call overwrites that file through SaveScene and
 * clears the flag.
 */
using System;
using System.IO;
using UnityEngine;

public class saveScene : MonoBehaviour
{
	public bool writeFile;
	private string fileName = String.Empty;

	private string _dataPath = String.Empty;

	void Start()
	{
		_dataPath = Application.persistentDataPath + "/";
		fileName = "test.s3d";
		DirectoryInfo info = new DirectoryInfo(_dataPath);
		FileInfo[] fileInfo = info.GetFiles("*.s3d");
		
		fileName = Application.persistentDataPath + "/" + fileName;
		
		// File.CreateText replaces any existing test.s3d. The listing was taken before this call,
		// so test.s3d appears in its own list only if it already existed.
		StreamWriter sw = File.CreateText(fileName);
		foreach(FileInfo fi in fileInfo)
		{
			sw.WriteLine(fi.Name);
		}
		sw.Close();
	}

	void Update()
	{
		if(Input.GetKeyDown(KeyCode.Menu))
		{
			writeFile = true;
		}
	}

	void SaveScene()
	{
		StreamWriter sw = File.CreateText(fileName);
		sw.WriteLine("hi");
		sw.Close();
	}

	void OnGUI()
	{
		if(writeFile)
		{
			SaveScene();
			writeFile = false;
		}
	}
}
