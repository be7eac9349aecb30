/*
 * Registers eleven generated CSV tables with TableManager, each config pairing a row type with its
 * resource path under "Table/". LogicManager.InitTables calls it after adding its three fixed
 * tables.
 */
using FrameWork;

public class table
{

    public static void init()
    {
        // Entries follow the alphabetical order of the table names; a new table needs its row type
        // and path added here.
        TableManager.AddTable(new BaseCsvConfig<Table_AttackTower>("Table/AttackTower"));
        TableManager.AddTable(new BaseCsvConfig<Table_Creature>("Table/Creature"));
        TableManager.AddTable(new BaseCsvConfig<Table_DefenseTower>("Table/DefenseTower"));
        TableManager.AddTable(new BaseCsvConfig<Table_Effect>("Table/Effect"));
        TableManager.AddTable(new BaseCsvConfig<Table_Game>("Table/Game"));
        TableManager.AddTable(new BaseCsvConfig<Table_Music>("Table/Music"));
        TableManager.AddTable(new BaseCsvConfig<Table_RandomName>("Table/RandomName"));
        TableManager.AddTable(new BaseCsvConfig<Table_Scene>("Table/Scene"));
        TableManager.AddTable(new BaseCsvConfig<Table_SceneBlock>("Table/SceneBlock"));
        TableManager.AddTable(new BaseCsvConfig<Table_SceneClass>("Table/SceneClass"));
        TableManager.AddTable(new BaseCsvConfig<Table_Sound>("Table/Sound"));
    }
}
