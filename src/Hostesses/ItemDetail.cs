/*
 * Confirmation panel for spending one item. ContentsUpdate must run first: it fills the icons,
 * name, description and held count, stores the Workings for TimeSmooth and shows its required
 * count, and stores the target CastsRow for BoysMediator and shows the current and new cast names.
 * The Yes button acts only when RequireCondition finds the item plus the context its type needs.
 * It then spends the item and applies the effect, or shows the out-of-stock dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;
using UniRx;
using UniRx.Triggers;
using JALRERA.UI;
using JALRERA.Utility;
using JALRERA.Manager;

namespace JALRERA.Hostesses
{
	public class ItemDetail : TweenBaseObject<ItemDetail>
	{
		[Header("Base Contents"), SerializeField]
		private Text _txtTitle;
		[SerializeField]
		private Text _txtName;
		[SerializeField]
		private Text _txtDescription;
		[SerializeField]
		private RawImage _imgNeedIcon;
		[SerializeField]
		private Text _txtNeedValue;
		[SerializeField]
		private RawImage _imgHoldIcon;
		[SerializeField]
		private Text _txtHoldValue;
		[SerializeField]
		private Button _btnYes;

		[Header("TimeSmooth Contents"), SerializeField]
		private Animator _timeSmooth;

		[Header("BoysMediator Contents"), SerializeField]
		private GameObject _frameCastChange;
		[SerializeField]
		private Text _txtPrevCast;
		[SerializeField]
		private Text _txtNextCast;

		private ItemsRow _itemsRow;
		private Workings _workings;
		private CastsRow _castsRow;

		public event Action OnUseItemComplete = () => {};

		public void ContentsUpdate(ItemsRow itemsRow, Workings workings = null, CastsRow castsRow = null)
		{
			_itemsRow = itemsRow;
			_imgNeedIcon.LoadingTexture("sprites/items", _itemsRow.ID);
			_imgHoldIcon.LoadingTexture("sprites/items", _itemsRow.ID);

			_txtName.text = string.Format("「{0}」", _itemsRow.Name);
			_txtDescription.text = string.Format("{0}\n利用しますか？", _itemsRow.UseDescription);
			_txtHoldValue.text = string.Format("{0}", _itemsRow.Count().Numbers());
			// The required count defaults to one; only TimeSmooth replaces it with the count the
			// stored Workings asks for.
			_txtNeedValue.text = "1";

			switch (_itemsRow.GetItemID())
			{
				case ItemID.TimeSmooth:
					_workings = workings;
					_txtNeedValue.text = string.Format("{0}", _workings.NeedItemCount().Numbers());
					break;

				case ItemID.BoysMediator:
					_castsRow = castsRow;

					_frameCastChange.SetActive(true);
					_txtPrevCast.text = string.Format("指名中   {0}", Casts.CurrentRow().Name);
					_txtNextCast.text = string.Format("{0}  に変更", _castsRow.Name);
					break;
			}
		}

		protected override void Start()
		{
			base.Start();

			_btnYes
				.OnClickAsObservable()
				.Where(_ => RequireCondition())
				.Subscribe(_ => 
				{
					
					SoundManager.PlaySE("OK");

					// Item types without a case here do nothing when Yes is pressed.
					switch (_itemsRow.GetItemID())
					{
						case ItemID.TicketRecovery:
							// When Use reports failure, no effect is applied and the out-of-stock
							// flow runs instead.
							if (_itemsRow.Use(1))
							{
								DataManager.SaveData.RecoveryTicket();
								Dialog.Create(DialogStyle.OK,"「キャバクラチケット」を\n全回復しました！",
									obj =>
									{
										Dismiss();
									})
									.Show();
							}
							else
							{
								ItemEmpty();
							}
							break;

						case ItemID.TimeSmooth:
							int needCount = _workings.NeedItemCount();
							if (_itemsRow.Use(needCount))
							{
								SoundManager.PlaySE("ItemTimeSmooth", 0.5f);
								_timeSmooth.gameObject.SetActive(true);
								_timeSmooth.GetComponentsInChildren<ParticleSystem>().ToList().ForEach(ps =>
									{
										var renderer = ps.GetComponent<Renderer>();
										renderer.material.shader = Shader.Find(renderer.material.shader.name);
									});
								// The job is finished at once, and the panel dismisses itself 3 s
								// later while the effect plays.
								_workings.ForceFinish();

								SystemManager.CallWaitForSeconds(3f, () => 
									{
										Dismiss();
									});
							}
							else
							{
								ItemEmpty();
							}
							break;

						case ItemID.BoysMediator:
							// Stock is checked before asking, but the item is spent only after the
							// player confirms in the Yes/No dialog; if Use then fails, nothing
							// further happens.
							if (0 < _itemsRow.Count())
							{
								var dialog = Dialog.Create(DialogStyle.YesNo, "本当に指名変更しますか？", null);
								dialog.SetButtonYes(string.Empty,() =>
									{
										if (_itemsRow.Use(1))
										{
											Close(() => 
												{
													OnUseItemComplete();
												});
										}
									});
								dialog.Show();
							}
							else
							{
								ItemEmpty();
							}
							break;

						case ItemID.SlotAutoPlay:
							if (_itemsRow.Use(1))
							{
								// The destroy handler is attached before Close, so it is in place
								// when closing completes; the panel is destroyed 0.1 s after that.
								OnCloseComplete += () => 
								{
									GameObject.Destroy(this.gameObject, 0.1f);
								};
								
								Close(() =>
									{
										OnUseItemComplete();
									});
							}
							else
							{
								ItemEmpty();
							}
							break;
					}
				});
		}

		/// <summary>
		/// Gates the Yes button: no item means no action, TimeSmooth needs a Workings and
		/// BoysMediator needs a target cast.
		/// </summary>
		private bool RequireCondition()
		{
			if (_itemsRow != null)
			{
				switch (_itemsRow.GetItemID())
				{
					case ItemID.TimeSmooth:
						return _workings != null;

					case ItemID.BoysMediator:
						return _castsRow != null;

					default:
						return true;
				}
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// When the player accepts the dialog, it opens the item list and dismisses this panel.
		/// </summary>
		private void ItemEmpty()
		{
			Dialog.ShowItemConfirm(() => 
				{
					ItemList.ShowContents();
					Dismiss();
				});
		}
	}
}
