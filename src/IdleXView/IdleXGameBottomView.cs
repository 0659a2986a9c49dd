/*
 * Builds one worker view per floor listed in the game data, all under one shared parent, and
 * registers the shown floors with the elevator view before initialising it. A floor shows its
 * saved worker only when saved data exists for it and it is either the first floor or the
 * first-worker-level-to-ten guide is complete. Every other floor is created locked, using the
 * first game-data entry for that floor. Unlock callbacks first notify the elevator and then reveal
 * the next sibling view, which is found by child index, so child order must match floor index.
 */
using System;
using UnityEngine;
using IdleXGameData;
using IdleXModel;

namespace IdleXView
{
    public class IdleXGameBottomView : MonoBehaviour
    {
        [SerializeField] private IdleXElevatorView m_ElevatorView;
        [SerializeField] private GameObject m_WorkerViewPrefabObj;
        [SerializeField] private Transform _WorkerViewsTransform;

        private void Start()
        {
            CreatWorkerViews();
        }

        private void CreatWorkerViews()
        {
            // Cleared first so the elevator list holds only the views made by this pass.
            m_ElevatorView._WorkerViewList.Clear();
            var gameData = MonoSingleton<IdleXGameDataController>.Instance.GetGameData().WorkerDataList;
            var workerDataList = Singleton<IdleXUserDataController>.Instance.GetUserData().WorkerDataModle.WorkerDataList;
            // Example: with 5 floors in game data and 2 saved workers before the guide is done,
            // floor 0 shows its saved worker and floors 1 to 4 are created locked.
            for (var i = 0; i < gameData.Count; i++)
            {
                var floorNeedShow = (i < workerDataList.Count) && ((i < 1 ||
                    (Singleton<IdleXUserDataController>.Instance.GetUserData().GuideDataModel.GetGuidState(
                             "IDLEX_GUIDE_KEY_FIRST_WORKER_LEVELUP_TO_TEN") == GuideState.Complete)));
                var workerViewObj = Instantiate(m_WorkerViewPrefabObj, _WorkerViewsTransform);
                var workerView = workerViewObj.GetComponent<IdleXWorkerView>();
                workerView.CurFloorIndex = i;
                if (floorNeedShow)
                {
                    workerView.InitWorker(workerDataList[i],true);
                    m_ElevatorView._WorkerViewList.Add(workerView);

                    if (workerView.CurFloorIndex == 0 && Singleton<IdleXUserDataController>.Instance
                            .GetUserData().GuideDataModel
                            .GetGuidState("IDLEX_GUIDE_KEY_FIRST_WORKER_LEVELUP_TO_TEN") !=
                        GuideState.Complete)
                    {
                        // Among shown floors, only floor 0 gets an unlock callback, and only while
                        // the guide is incomplete.
                        workerView.OnUnlockNewFloor = () =>
                        {
                            m_ElevatorView.OnUnlockNewFloor(workerView);
                            // Stops at the last floor, where there is no next child to reveal.
                            if (_WorkerViewsTransform.childCount <= workerView.CurFloorIndex + 1)
                                return;
                            var childWorkerView = _WorkerViewsTransform.GetChild(workerView.CurFloorIndex + 1)
                                .GetComponent<IdleXWorkerView>();
                            childWorkerView._WorkerLockView.SetUnlockUi(true);
                            childWorkerView.CheckBarrierStatu(true);
                        };
                    }
                }
                else
                {
                    // A locked floor previews the first entry of that floor's game data.
                    workerView.InitWorker(gameData[i][0], false);
                    workerView.OnUnlockNewFloor = () =>
                    {
                        m_ElevatorView.OnUnlockNewFloor(workerView);
                        // Before the guide completes, floor 0 only notifies the elevator and does
                        // not reveal floor 1 from this path.
                        if (workerView.CurFloorIndex == 0 && Singleton<IdleXUserDataController>.Instance
                                .GetUserData().GuideDataModel
                                .GetGuidState("IDLEX_GUIDE_KEY_FIRST_WORKER_LEVELUP_TO_TEN") !=
                            GuideState.Complete)
                            return;
                        if (_WorkerViewsTransform.childCount <= workerView.CurFloorIndex + 1)
                            return;
                        var childWorkerView = _WorkerViewsTransform.GetChild(workerView.CurFloorIndex + 1)
                            .GetComponent<IdleXWorkerView>();
                        childWorkerView._WorkerLockView.SetUnlockUi(true);
                        childWorkerView.CheckBarrierStatu(true);
                    };
                }
            }

            // Runs after the list is filled, so the elevator starts with every shown worker.
            m_ElevatorView.InitElevator();
        }
    }
}
