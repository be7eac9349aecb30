/*
 * A ranking list screen and its row component. GameRankUIBehavior.Show takes two column headers
 * and a list of player rank records. It binds the list to a warp container, and the container's
 * item callback fills each row through GameRankItem.Init. A row's rank number comes from the
 * singleton screen's container, not from the record.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameRankItem : MonoBehaviour
{
    public UILabel RankLabel;
    public UITexture HeadIcon;
    public UILabel NameLabel;
    public GameObject MaleIcon;
    public GameObject FemaleIcon;
    public UILabel TotalScoreLabel;
    public UILabel Data1Label;
    public UILabel Data2Label;

    public void Init(DynamicRankFullPlayerData score)
    {
        // The shown rank is the container's CurItemIndex plus one, so index 0 shows rank 1.
        RankLabel.text = (GameRankUIBehavior.instance.RankListContainer.CurItemIndex + 1).ToString();
        NameLabel.text = score.name;
        // Each sex icon is shown only when the sex value matches its enum, so a value that matches
        // neither hides both icons.
        MaleIcon.SetActive(score.sex == (int)PlayerBaseInfo.Sex.MALE);
        FemaleIcon.SetActive(score.sex == (int)PlayerBaseInfo.Sex.FEMALE);
        TotalScoreLabel.text = score.score.ToString();
        Data1Label.text = score.data1.ToString();
        Data2Label.text = score.data2.ToString();
    }
}

public class GameRankUIBehavior : SingletonUIBehaviour<GameRankUIBehavior>
{
    public UIWarpContainer RankListContainer;
    public UILabel DataNameLabel1;
    public UILabel DataNameLabel2;

    public static void Show(string dataname1, string dataname2, List<DynamicRankFullPlayerData> ranks)
    {
        ShowUIImp<GameRankUIBehavior>(dataname1, dataname2, ranks);
    }


    protected override void OnShowImp(params object[] args)
    {
        DataNameLabel1.text = (string)args[0];
        DataNameLabel2.text = (string)args[1];
        List<DynamicRankFullPlayerData> ranks = (List<DynamicRankFullPlayerData>)args[2];
        // The list data and the item callback are both set before Refresh, so the rows are built
        // with the new records.
        RankListContainer.listData = ranks;
        RankListContainer.initializeItem = (GameObject obj, object data) =>
        {
            GameRankItem item = obj.GetComponent<GameRankItem>();
            item.Init((DynamicRankFullPlayerData)data);
        };
        RankListContainer.Refresh();
    }
}
