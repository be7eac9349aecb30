/*
 * Every frame, even in edit mode, looks up bones by name in the scene and replaces the bones of
 * this object's SkinnedMeshRenderer with them, in the order the names were parsed.
 */
using UnityEngine;
using System.Collections.Generic;

//绑定骨骼动态绑定到预制件
[ExecuteInEditMode]
public class BoneRefix2 : MonoBehaviour
{

    //骨骼集合数组
    public string bonename;

    public List<string> _boneNames;
    /// <summary>
    /// Splits bonename on double quotes and keeps pieces starting with Bip, so "Bip001", "Bip001
    /// Pelvis" yields both names; the list is cached and rebuilt only while empty.
    /// </summary>
    private List<string> boneNames
    {
        get
        {
            if(_boneNames == null || _boneNames.Count == 0)
            {
                _boneNames = new List<string>();
                var names = bonename.Split('"');
                foreach (var name in names)
                {
                    if (name.StartsWith("Bip"))
                        _boneNames.Add(name);
                }
            }
            return _boneNames;
        }
    }

    void Update()
    {
        if (string.IsNullOrEmpty(bonename) && boneNames.Count == 0)
            return;

        var boneTransforms = new Transform[boneNames.Count];
        for (int i = 0; i < boneNames.Count; i++)
        {
            // A name not found leaves null at its index, keeping later bones at their positions.
            var obj = GameObject.Find(boneNames[i]);
            if (obj != null)
            {
                boneTransforms[i] = obj.transform;
            }
            else {
                Debug.Log(boneNames[i]+" not found!");
            }
        }

        //替换掉原来的蒙皮渲染器的骨骼集合
        var skinnedMeshRenderer = this.GetComponent<SkinnedMeshRenderer>();

        if (skinnedMeshRenderer != null)
        {
            skinnedMeshRenderer.bones = boneTransforms;
        }
    }
}
