/*
 * Shows a put and delete menu over a scene target when an E_TowerDefenseShowPutMenu event asks for
 * it. While the menu is shown it follows the target each frame, converting the target's scene
 * position to a UI position raised by heightRefix. Its two buttons are forwarded to the tower
 * defense scene manager.
 */
using FrameWork.Event;
using UnityEngine;
using UnityEngine.UI;

public class TowerDefensePutMenu : MonoBehaviour
{
    public Transform Root;
    public float heightRefix = 60;

    private Transform _target;

    private void OnEnable()
    {
        Root.gameObject.SetActive(false);

        EventManager.RegisterEventHandler<E_TowerDefenseShowPutMenu>(OnTowerDefenseShowPutMenu);
    }

    private void OnDisable()
    {
        EventManager.RemoveEventHandler<E_TowerDefenseShowPutMenu>(OnTowerDefenseShowPutMenu);
    }

    private void OnTowerDefenseShowPutMenu(E_TowerDefenseShowPutMenu evt)
    {
        // Hiding keeps the old target; the next show replaces it.
        if (evt.show)
        {
            Root.gameObject.SetActive(true);
            _target = evt.target;
        }
        else
        {
            Root.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if (!Root.gameObject.activeSelf)
        {
            return;
        }

        UpdatePos();
    }

    private void UpdatePos()
    {
        // When the target is not valid, the menu keeps its last position.
        if (_target.IsValid())
        {
            Root.position = GameUtil.ScenePosToUIPos(_target.position, heightRefix);
        }
    }

    public void OnBtnPut()
    {
        Singleton<TowerDefenseSceneManager>.instance.PutTower();
    }

    public void OnBtnDelete()
    {
        Singleton<TowerDefenseSceneManager>.instance.DeletePutTower();
    }
}
