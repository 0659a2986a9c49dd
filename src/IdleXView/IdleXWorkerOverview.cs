/*
 * Shows total income of all businesses and one manager row per business. Awake caches the worker
 * list and the business-manager map, subscribes InitView to each assigned manager's skill change
 * so the total is recomputed, and computes the total. Start then adds the rows one per frame,
 * giving each the total from Awake as WorkerTotal before its InitView. Worker index i is paired
 * with manager key i and shown as business i+1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using IdleXModel;
using IdleXGameData;

namespace IdleXView
{
    public class IdleXWorkerOverview : MonoBehaviour
    {
        [SerializeField] TextMeshProUGUI m_TxtTotal;
        [SerializeField] GameObject m_GOList;
        [SerializeField] GameObject m_GOItem;
        List<IdleXWorkerData> mWorkerDataList;
        Dictionary<int, IdleXManagerData> mManagerDataList;
        double mTotalCreate = 0;
        void Awake()
        {
            mWorkerDataList = IdleXUserDataController.Instance.GetUserData().WorkerDataModle.WorkerDataList;
            mManagerDataList = IdleXUserDataController.Instance.GetUserData().ManagerDataModel.AssignWorkerManagerDataList;
            foreach (var manager in mManagerDataList)
            {
                if(manager.Value!=null)
                {
                    manager.Value.OnSkillEffectChange += InitView;
                }
            }
            InitView();
        }

        void Start()
        {
            StartCoroutine(InitManagerItem());
        }

        // ReSharper disable once UnusedMember.Local
        void OnDestroy()
        {
            foreach (var manager in mManagerDataList)
            {
                if (manager.Value != null)
                {
                    manager.Value.OnSkillEffectChange -= InitView;
                }
            }
        }

        void InitView()
        {
            mTotalCreate = 0;
            for (var i=0;i< mWorkerDataList.Count;i++)
            {
                // Key i must exist in the manager map for every worker index; its value may be
                // null and is passed as is to GetTotalCreater.
                mTotalCreate += mWorkerDataList[i].GetTotalCreater(mManagerDataList[i]);
            }
            m_TxtTotal.text = GameUtil.NumberUnit.MinifyFormat(mTotalCreate)+"/s";
        }

        IEnumerator InitManagerItem()
        {
            // Height is 367 for the first row plus 283 per further row; 3 businesses give 367 + 2
            // * 283 = 933.
            GetComponent<RectTransform>().sizeDelta = new Vector2(GetComponent<RectTransform>().sizeDelta.x, 367+(mWorkerDataList.Count-1)*283);
            for (var i=0;i< mWorkerDataList.Count;i++)
            {
                var goManager = AssetUtils.AddViewByPrefab(m_GOItem,m_GOList);
                // WorkerTotal must be set before InitView, which divides by it; rows keep this
                // value even when InitView later recomputes mTotalCreate.
                goManager.GetComponent<IdleXManagerOverviewItem>().WorkerTotal = mTotalCreate;
                goManager.GetComponent<IdleXManagerOverviewItem>().InitView(mManagerDataList[i],ManagerType.Worker,(i+1));
                // Yielding spreads row creation over frames, one row each.
                yield return null;
            }
        }
    }
}
