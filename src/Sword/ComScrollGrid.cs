/*
 * Each update shows only the grid children inside a band around the viewport and hides the rest,
 * while a fixed number of children at each end stay active; viewport height and row count are
 * measured once and then kept.
 */
using UnityEngine;

namespace Sword
{
    public class ComScrollGrid : ComMonoUpdate
    {
        public GridHelper helper;

        public UIViewport viewport;
        
        public float height;

        public int maxCount;

        public override void ComUpdate()
        {
            if(height == 0)
            {
                height = Mathf.Abs(viewport.bottomRight.localPosition.y - viewport.topLeft.localPosition.y);
            }

            // Example: a 400-high viewport with 100-high cells gives maxCount 5 and a band 1200
            // high, centred on the viewport's negated y.
            if(maxCount == 0)
            {
                maxCount = (int)(height / helper.cellHeight) + 1;
                height *= 3;
            }

            float minY = -viewport.transform.localPosition.y - height / 2f;
            var childs = helper.Childs;
            int count = childs.Count;
            for (int i = 0; i < count; i++)
            {
                float y = -childs[i].transform.localPosition.y;
                // With 20 children and maxCount 5, indices 0–4 and 16–19 stay active wherever they
                // are.
                if(i < maxCount || i > count - maxCount)
                {
                    childs[i].gameObject.SetActive(true);
                    continue;
                }

                if (y >= minY && y <= minY + height)
                    childs[i].gameObject.SetActive(true);
                else
                    childs[i].gameObject.SetActive(false);
            }
        }

        public override void ComStart()
        {
            base.ComStart();
        }

        public override void ComEnable()
        {
        }

        public override void ComDisable()
        {
        }

        public override void ComDestory()
        {
            base.ComDestory();
        }
    }
}
