/*
 * Groups one layer's models in a plain container with no constructor or logic, so every reference
 * stays null until assigned.
 */
namespace IdleXModel
{
    public class IdleXUserDataModel
    {
        public int UpgradingLayer;
        public IdleXCashDataModel CashData;
        public IdleXCustomerDataModel CustomerDataModel;
        public IdleXElevatorDataModel ElevatorDataModel;
        public IdleXWorkerDataModel WorkerDataModle;
        public IdleXManagerDataModel ManagerDataModel;
        public IdleXGuideDataModel GuideDataModel;
    }
}
