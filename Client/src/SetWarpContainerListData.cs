/*
 * Passes a collection from a ScriptVariable to a UIWarpContainer as its list data, and sets how
 * each item object receives its element.
 */
using System;
using System.Collections;
using UnityEngine;


public class SetWarpContainerListData : ScriptAction
{
    public UIWarpContainer Container;
    public ScriptVariable Variable;

    protected override void RunImp()
    {
        if (Container == null)
        {
            base.LogError("null Container!");
            return;
        }

        if (Variable == null)
        {
            base.LogError("null variable!");
            return;
        }

        // Any value that is not an ICollection, including null, is rejected here.
        if (Variable.getValue() as ICollection == null)
        {
            base.LogError("invalid variable type!");
            return;
        }
        Container.listData = Variable.getValue() as ICollection;
        // Each item object needs an ObjectVariable component, which is given the data object
        // passed with that item.
        Container.initializeItem = (GameObject obj, System.Object data) =>
        {
            (obj.GetComponent<ObjectVariable>() as ScriptVariable).setValue(data);
        };


    }
}
