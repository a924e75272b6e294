/*
 * Reads and writes tutorial progress stored in DataManager.SaveData, so every query needs save
 * data to be loaded. Index tracks the main tutorial and SubIndex a later sub-tutorial.
 * Sub-tutorial checks such as IsCabaretMenuStart and IsSlotTutorialStart first require the main
 * tutorial to be Complete. Other managers use these predicates to decide when ads, notifications
 * and scene choices are allowed.
 */
using System;
using UnityEngine;
using JALRERA.Hostesses;

namespace JALRERA.Manager
{
	public static class TutorialManager
	{
		/// <summary>
		/// チュートリアル シーン ID フラグ
		/// </summary>
		public static TutorialIndex Index
		{
			get
			{
				return DataManager.SaveData.TutorialIndex;
			}
			set
			{
				DataManager.SaveData.TutorialIndex = value;
			}
		}

		/// <summary>
		/// チュートリアル シーン ID サブフラグ
		/// </summary>
		public static TutorialSubIndex SubIndex
		{
			get
			{
				return DataManager.SaveData.TutorialSubIndex;
			}
			set
			{
				DataManager.SaveData.TutorialSubIndex = value;
			}
		}

		/// <summary>
		/// チュートリアル 完了
		/// </summary>
		/// <returns></returns>
		public static bool IsCompleted()
		{
			return Index == TutorialIndex.Complete;
		}

		public static bool IsSubCompleted()
		{
			return SubIndex == TutorialSubIndex.Complete;
		}

		#region キャバレーCLUB
		/// <summary>
		/// キャバレークラブ トーク再生中
		/// </summary>
		/// <returns></returns>
		public static bool IsCabaretClubTalk()
		{
			return Index == TutorialIndex.Cabaret_Rui ||
				Index == TutorialIndex.Cabaret_Hana ||
				Index == TutorialIndex.Cabaret_Suzuka ||
				Index == TutorialIndex.Cabaret_Shizuku;
		}

		/// <summary>
		/// キャバレークラブでトーク再生シーン名取得
		/// </summary>
		/// <returns></returns>
		public static string SceneNameCabaretClubTalk()
		{
			switch (Index)
			{
				// Each cabaret step maps to one cast: Rui to ID_1, Suzuka to ID_2, Hana to ID_3
				// and Shizuku to ID_4. Any other index, including Complete, gives the Introduction
				// scene.
				case TutorialIndex.Cabaret_Rui:
					return Casts.GetData("ID_1").SceneNameCabaretClubTalk();
				case TutorialIndex.Cabaret_Suzuka:
					return Casts.GetData("ID_2").SceneNameCabaretClubTalk();
				case TutorialIndex.Cabaret_Hana:
					return Casts.GetData("ID_3").SceneNameCabaretClubTalk();
				case TutorialIndex.Cabaret_Shizuku:
					return Casts.GetData("ID_4").SceneNameCabaretClubTalk();
				default:
					return "Introduction";
			}
		}
        #endregion

        /// <summary>
        /// キャバレークラブ通知地点
        /// </summary>
        /// <returns></returns>
        public static bool IsCabaretNotification()
		{
			return Index == TutorialIndex.CabaretNotification;
		}

		/// <summary>
		/// キャバレークラブメニュー
		/// </summary>
		public static bool IsCabaretMenuStart()
		{
			if (IsCompleted())
			{
				return SubIndex == TutorialSubIndex.CabaretMenuStart;
			}
			return false;
		}

		public static void CabaretMenuComplete()
		{
			// Advances only from CabaretMenuStart, so calls at any other step leave progress
			// untouched.
			if (IsCabaretMenuStart())
			{
				SubIndex = TutorialSubIndex.CabaretMenuComplete;
			}
		}

		/// <summary>
		/// キャバレークラブメニュー
		/// </summary>
		public static bool IsCabaretMenuCompleted()
		{
			return IsCompleted() && SubIndex == TutorialSubIndex.CabaretMenuComplete;
		}

		public static bool IsSlotTutorialStart()
		{
			// True in two cases: the cabaret menu step is done and no cabaret ticket remains, or
			// the player is already at HomeSlot, SlotEntrance or Slot.
			if (IsCompleted())
			{
				if (SubIndex == TutorialSubIndex.CabaretMenuComplete)
				{
					if (DataManager.SaveData.CabaretClubTicket == 0)
					{
						return true;
					}
				}
				else if (SubIndex == TutorialSubIndex.HomeSlot ||
					SubIndex == TutorialSubIndex.SlotEntrance ||
					SubIndex == TutorialSubIndex.Slot)
				{
					return true;
				}
			}
			return false;
		}
    }
}
