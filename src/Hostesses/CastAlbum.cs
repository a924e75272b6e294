/*
 * Album page for one cast. Assigning CastsRow stores the row and rebuilds the page at once: the
 * heart gauge, the background, the story list and the still list.
 */
using JALRERA.UI;
using JALRERA.Utility;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace JALRERA.Hostesses
{
    public class CastAlbum : BaseListContents<CastAlbum>
    {
        [Header("AlbumContents")]
        [SerializeField] Image _imgBackground;
        [SerializeField] HeartGauge _heartGauge;

        [Header("AlbumListContents")]
        [SerializeField] RectTransform _rectStoryParent;
        [SerializeField] RectTransform _rectStillParent;

        private CastsRow _castsRow;
        public CastsRow CastsRow
        {
            set
            {
                _castsRow = value;
                ContentsUpdate();
            }
        }

        protected override void ContentsUpdate()
        {
            // The heart gauge is pointed at the cast's data and reset before the lists are
            // rebuilt.
            _heartGauge.CurrentCastData = Casts.GetData(_castsRow.ID);
            _heartGauge.InitialGaugeValues();

            _rectStoryParent.RemoveChildrens();
            _imgBackground.LoadingTexture("sprites/casts/panelbackground", _castsRow.ID);

            CastData data = Casts.GetData(_castsRow.ID);
            // Exactly ten story rows are created for every cast, numbered 1 to 10; each row works
            // out its own display from the cast data and its index.
            for (int storyIndex = 1; storyIndex <= 10; storyIndex++)
            {
                var row = ContentChildren<CastStoryRow>.Create();
                row.ContentsUpdate(data, storyIndex);
                row.SetParent(_rectStoryParent);
            }

            _rectStillParent.RemoveChildrens();

            // Still rows come from the still table for this cast ID, one row per entry.
            CastStills.Rows(_castsRow.ID).ForEach(row =>
            {
                var stillRow = ContentChildren<CastStillRow>.Create();
                stillRow.ContentsUpdate(row);
                stillRow.SetParent(_rectStillParent);
            });
        }
    }
}
