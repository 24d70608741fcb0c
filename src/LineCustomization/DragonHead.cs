/*
 * Head variant that fills a pool of tail objects in Awake and filters background contact so touch
 * and leave events alternate. The pool holds the prefab itself plus clones, all left inactive.
 * After Init, only a leave can pass first.
 */
using UnityEngine;
using System.Collections.Generic;
using Levels.Level_TheLine;
using UnityEngine.Events;
using Levels;


namespace LineCustomization
{
    public class DragonHead : CustomizedHead
    {
        #region Members

        public GameObject tailPrefab;
        public int tailPoolCount = 50;

        private List<GameObject> tailUnused = new List<GameObject>();

        private List<GameObject> tailUsed = new List<GameObject>();

        /// <summary>
        /// False after Init, so touches are ignored until a leave has been relayed.
        /// </summary>
        private bool canTriggerBackgroundTouched;
        #endregion Members

        #region Methods
        private void Awake()
        {
            if (this.tailPrefab)
            {
                this.tailPrefab.SetActive(true);
                // With tailPoolCount 50, the list holds the prefab as entry 0 plus 49 clones.
                for (int i = 0; i < this.tailPoolCount; i++)
                {
                    if (i == 0)
                    {
                        this.tailUnused.Add(this.tailPrefab);
                    }
                    else
                    {
                        GameObject tail = Object.Instantiate(this.tailPrefab) as GameObject;
                        this.tailUnused.Add(tail);
                        tail.SetActive(false);
                    }
                }
                this.tailPrefab.SetActive(false);
            }
        }

        public override void Init()
        {
            this.canTriggerBackgroundTouched = false;
            base.Init();
        }

        /// <summary>
        /// Relays a leave only when the last relayed event was a touch, or right after Init.
        /// </summary>
        protected override void BackgroundLeaved(GameObject go)
        {
            if (!this.canTriggerBackgroundTouched)
            {
                this.canTriggerBackgroundTouched = true;
                base.BackgroundLeaved(go);
            }
        }

        /// <summary>
        /// Relays a touch only after a leave has been relayed, so repeated collisions produce one
        /// event.
        /// </summary>
        protected override void BackgroundTouched(Collision col)
        {
            if (this.canTriggerBackgroundTouched)
            {
                this.canTriggerBackgroundTouched = false;
                base.BackgroundTouched(col);
            }
        }
        #endregion Methods
    }
}
