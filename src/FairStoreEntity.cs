//展会上的一家店：数据、店员管理和派活
public class FairStoreEntity
{
    public FairStoreEntityData data;
    public FairClerkMgr mgr;
    public FairExecuteMgr executeMgr;

    public FairStoreEntity(FairStoreEntityData _data, FairClerkMgr _mgr)
    {
        data = _data;
        mgr = _mgr;
        // Creating the dispatcher subscribes it to the fair events right away;
        // FairClerkEntity.CleanUp unsubscribes it.
        executeMgr = new FairExecuteMgr(_data);
    }
}
