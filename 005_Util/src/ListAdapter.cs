/*
 * Abstract base a list view calls for item count, data and objects. OnNotify sets isDirty to ask
 * for a refresh.
 */
using UnityEngine;

//鉴于vip界面的活动界面添加了自适应列表，该类作废。
public abstract class ListAdapter {
	public bool isDirty = false;
    public abstract void OnItem(int index, int viewIndex, GameObject obj);
    public abstract int getCount();
    public abstract object getItem(int index);
	public abstract GameObject getGameObejct (int index);

	public void OnNotify(){
		isDirty = true;
	}
	public virtual bool isInitFinish()
	{
		return true;
	}
}
