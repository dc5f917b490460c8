// A plain stand-in for the save library: Load<Texture2D>(tag) reads <tag>.png beside the
// PlayerPrefs file and gives a texture of that picture's size, or null when there is none.
using System.IO;
using UnityEngine;

public static class ES2
{
    public static T Load<T>(string tag) where T : class
    {
        string path = Path.Combine(Application.persistentDataPath, tag + ".png");
        if (!File.Exists(path))
            return null;
        // A PNG's width and height are the first two big-endian numbers of its header chunk.
        byte[] png = File.ReadAllBytes(path);
        return new Texture2D(BigEndian(png, 16), BigEndian(png, 20)) as T;
    }

    static int BigEndian(byte[] bytes, int at)
    {
        return bytes[at] << 24 | bytes[at + 1] << 16 | bytes[at + 2] << 8 | bytes[at + 3];
    }
}
