/*
 * Tutorial introduction screen that exposes the scenario engine, using the serialized one or
 * finding one in the scene on first access and caching it.
 */
using UnityEngine;
using JALRERA.UI;
using Utage;
using UniRx;
using MiniJSON;

namespace JALRERA.Hostesses
{
    public class IntroductionScene : BaseScene
    {
        [Header("宴")]
        [SerializeField] AdvEngine engine;

        public AdvEngine Engine
        {
            get
            {
                return engine ?? (engine = FindObjectOfType<AdvEngine>());
            }
        }

        protected override void AssetLoaded()
        {
            base.AssetLoaded();
        }
    }
}
