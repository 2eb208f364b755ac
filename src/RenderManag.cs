/*
 * Names the GUI layers in three groups: bars, icons and pop-ups. The members carry no explicit
 * values, so each member's integer is its position in its list, and inserting a member shifts
 * every member after it.
 */
using UnityEngine;


public enum GUILayerBars
{
    bar_ingamegui, bar_mainmenu
}

public enum GUILayerIcons
{
    icon_Cursor,
    icon_RewardIcon,
    icon_ObjectToolTip,
    icon_ObjectWorkDoneTooltip,
    icon_ObjectWork,
    icon_ObjectProgress,
    icon_ObjectError,
    icon_WaitingClock,
    icon_PowerLow,
    icon_RepairIcon,
    icon_ItemMenu,
    icon_EditMenu,
    icon_ItemMenuBuyTile,
    icon_RewardIconLabel,
    icon_HelpRequest,
    icon_ObjectToolTipBase,
    icon_MarkerEmployee,
    icon_MarkerMove,
    icon_FriendAction,
	icon_WorkProgress,
}

public enum GUILayerPopUps
{
    popup_upgradeGUI,
    popup_pauseGUI,
    popup_iapGUI,
    popup_endgameGUI,
    popup_ingameLoadingGUI,
    popup_mysteryboxGUI,
    popup_tutorialGUI,
    popup_resetPopupGUI,
    popup_dayCounterPopupGUI,
    popup_popupOK,
    popup_ExitGUI,
    popup_CollectionGUI,
    popup_missionLevelUpGUI,
    popup_vehicleStartGUI,
    popup_optionsGUI,
    popup_lavaResistGUI,
    popup_gameCreditsGUI,
	popup_iapScreenLoadingGUI,
	popup_aboutGUI,
}
