/*
 * Writes and reads text files under the project's Application.dataPath. Each file is named after a
 * key with a .txt extension, and a save replaces the whole content. GetFilePath makes sure a file
 * exists and returns its path for EditorFile, which appends to the file or first clears it.
 */
using System.IO;
using LitJson;
using UnityEngine;

public class ExcelTool
{
    /// <summary>
    /// Folder for saved files, relative to Application.dataPath; it must already exist, or
    /// File.CreateText throws.
    /// </summary>
    private static string CREAT_PATH = "/Resources/FileData";
    /// <summary>
    /// 存到本地
    /// </summary>
    /// <param name="key"></param>
    /// <param name="text"></param>
    public static void SaveAsLocalFile(string key, string text)
    {
        // Key "level" gives dataPath + "/Resources/FileData\level.txt", mixing both slash styles.
        string fileName = string.Format("{0}\\{1}.txt", Application.dataPath + CREAT_PATH, key);
        string content = text;
        //如果这个文件不存在
        if (!File.Exists(fileName))
        {
            StreamWriter sw = File.CreateText(fileName);
            sw.Write(content);
            sw.Close();
        }
        else
        {
            // Clearing and then appending leaves only the new text, the same result as the create
            // branch.
            File.WriteAllText(fileName, string.Empty);
            File.AppendAllText(fileName, content);
        }
    }

    public static void SaveAsLocalFile(string key, string text, string fileName)
    {
        // Here fileName names a subfolder under FileData, and key names the file inside it.
        string _fileName = string.Format("{0}\\{1}.txt", Application.dataPath + "/Resources/FileData/" + fileName, key);
        string content = text;
        //如果这个文件不存在
        if (!File.Exists(_fileName))
        {
            StreamWriter sw = File.CreateText(_fileName);
            sw.Write(content);
            sw.Close();
        }
        else
        {
            File.WriteAllText(_fileName, string.Empty);
            File.AppendAllText(_fileName, content);
        }
    }

    /// <summary>
    /// 获取TXT路径
    /// </summary>
    /// <param name="path"></param>
    /// <param name="fileName"></param>
    /// <returns></returns>
    public static string GetFilePath(string path, string fileName)
    {
        // Path is joined to dataPath as it stands, so it needs a leading slash.
        string file_path = string.Format("{0}\\{1}.txt", Application.dataPath + path, fileName);
        if (!File.Exists(file_path))
        {
            // The writer from CreateText is closed at once so the file is not held open.
            File.CreateText(file_path).Close();
            File.WriteAllText(file_path, string.Empty);
        }
        return file_path;
    }

    /// <summary>
    /// 编写文件
    /// </summary>
    /// <param name="path">文件路径</param>
    /// <param name="text">内容</param>
    public static void EditorFile(string path, string text, bool isCleanFile = false)
    {
        // Without isCleanFile, the text is added after any existing content.
        if (isCleanFile)
            File.WriteAllText(path, string.Empty);
        File.AppendAllText(path, text);
    }
}
