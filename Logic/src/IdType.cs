/*
 * Codes for twelve identifier kinds, 0 to 11; IT_TOTAL_NUM holds their count.
 */
using UnityEngine;

public enum IdType
{
    IT_accountId = 0,
    IT_uuid = 1,
    IT_itemId = 2,
    IT_chatGroupId = 3,
    IT_homeId = 4,
    IT_petId = 5,
    IT_guildId = 6,
    IT_teamId = 7,
    IT_tradeId = 8,
    IT_mediaId = 9,
    IT_commentId = 10,
    IT_magictowerRoleId = 11,
    IT_TOTAL_NUM = 12,
};
