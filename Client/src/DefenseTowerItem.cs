/*
 * Loads the icon texture for a defense tower type from Resources by appending the type number to a
 * fixed path. For example, type 2 loads "Game/TowerDefense/Tower2".
 */
using UnityEngine;

public class DefenseTowerItem:MonoBehaviour
{
    public UITexture Icon;
    public void Init(int towerType) {
        Icon.mainTexture = Resources.Load<Texture>("Game/TowerDefense/Tower" + towerType);
    }
}
