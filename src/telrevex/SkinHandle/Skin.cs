/*
 * Returns the names of the immediate subfolders of a skins directory, one per skin, without their
 * paths.
 */
using System.IO;

namespace telrevex.SkinHandle
{
    public class Skin
    {
        /// <summary>
        /// 主题目录下的主题名称
        /// </summary>
        public string[] SkinList(string path)
        {
            string[] folders = Directory.GetDirectories(path);
            for (int i = 0; i < folders.Length; i++)
                folders[i] = Path.GetFileName(folders[i]);
            return folders;
        }
    }
}
