using System.IO;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class TestSupport
{
    /// <summary>
    /// Runs the Logic part's start-up as GameManager does (its [InitOnLoad] methods once).
    /// </summary>
    public static void InitLogic()
    {
        InitLogicOnLoad.Init();
    }

    /// <summary>
    /// A fresh folder; as a Resources root it holds only the given tables (name, text).
    /// </summary>
    public static string TempResources(params string[] nameAndText)
    {
        string root = Path.Combine(Path.GetTempPath(), "res_" + Path.GetRandomFileName());
        Directory.CreateDirectory(Path.Combine(root, "Table"));
        for (int i = 0; i < nameAndText.Length; i += 2)
        {
            File.WriteAllText(Path.Combine(root, "Table", nameAndText[i] + ".txt"), nameAndText[i + 1]);
        }
        return root;
    }
}
