/*
 * Routes numbered control events between game objects and runs their per-frame update and draw
 * hooks. Every Base adds itself to a static registry when built. It also registers with the
 * RouteManager singleton, so rule rows whose output id matches can deliver to it. An object sends
 * its own ControlData through sendEvent. The manager then finds rows keyed on input id and event,
 * and calls receiveEvent on each row's receiver with that row's output data. StageTimer and
 * StageCounter turn time and counts into TRIGGER and CHANGEDTO events, which flow back through the
 * same rules.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Payload carried by routed events: an id, an event code and an optional float value.
/// </summary>
public class ControlData
{
	public UInt16 mId;
	public UInt16 mEvent;
	public float mValue;

	public ControlData()
	{
		mId = 0;
		mEvent = 0;
		mValue = 0;
	}
}

public class Base
{
	/// <summary>
	/// Subclasses send this very instance when they raise events, so its id is the routing key.
	/// </summary>
	public	ControlData mControlData;
	private ExecuteLayer mExecuteLayer;
	private RenderLayer mRenderLayer;
	public Base(UInt16 aId, ExecuteLayer aExecuteLayer, RenderLayer aRenderLayer)
	{
		// setUId must run before setEvent, because it creates the ControlData that setEvent writes
		// to. Registration only links rows already loaded, so the rule table must be loaded before
		// objects are built.
		add();
		setUId(aId);
		setEvent(ControlEvent.NOP);
		if (RouteManager.mRouteManager != null)
		{
			RouteManager.mRouteManager.registerControlObject(getUId(), this);
		}
		mExecuteLayer = aExecuteLayer;
		mRenderLayer = aRenderLayer;
	}

	/// <summary>
	/// Registry of live objects in creation order; executeLayers, renderLayers, getObject and kill
	/// all work on it.
	/// </summary>
	static private List<Base> mRoot = new List<Base>();

	public void sendEvent(ControlData aControlData)
	{
		if (RouteManager.mRouteManager != null)
		{
			RouteManager.mRouteManager.processEvent(aControlData);
		}
	}

	public virtual void receiveEvent(ControlData aControlData)
	{
	}
	public void setUId(UInt16 aId)
	{
		// A fresh ControlData replaces any earlier one, so references handed out before keep the
		// old id.
		mControlData = new ControlData();
		mControlData.mId = aId;
	}

	public UInt16 getUId()
	{
		return mControlData.mId;
	}

	public void setEvent(ControlEvent aEvent)
	{
		mControlData.mEvent = (UInt16)aEvent;
	}

	public void setValue(float aValue)
	{
		mControlData.mValue = aValue;
	}

	public ControlData getControlData()
	{
		return mControlData;
	}

	private void add()
	{
		mRoot.Add(this);
	}

	private void remove()
	{
	}

	/// <summary>
	/// Runs execute layers 0, 1, 2 in that order, so objects on a lower layer update before higher
	/// ones within a frame. Only three execute layers are visited. The list is copied first, so an
	/// object killed during the frame skips no other; a killed object is not run.
	/// </summary>
	public static void executeLayers()
	{
		Base[] lRoot = mRoot.ToArray();
		for (int ndx = 0; ndx < 3; ndx ++)
		{
			for (int cycles = 0; cycles < lRoot.Length; cycles ++)
			{
				if (lRoot[cycles].mExecuteLayer == (ExecuteLayer) ndx && mRoot.Contains(lRoot[cycles]))
				{
					lRoot[cycles].execute();
				}
			}
		}
	}

	public virtual void execute()
	{
	}

	/// <summary>
	/// Draws layers 0 up to but not including aMaxLayer: with 3, layers 0, 1 and 2 are drawn, each
	/// in registry order.
	/// </summary>
	public static void renderLayers(RenderLayer aMaxLayer)
	{
		for (int ndx = 0; ndx < (int)aMaxLayer; ndx ++)
		{
			foreach(Base B in mRoot)
			{
				if (B.mRenderLayer == (RenderLayer) ndx)
				{
					B.render();
				}
			}
		}
	}

	public virtual void render()
	{
	}

	/// <summary>
	/// True when at least one registered object draws on aRenderLayer; false on an empty registry.
	/// </summary>
	public static bool isActiveLayer(RenderLayer aRenderLayer)
	{
		foreach(Base B in mRoot)
		{
			if (B.mRenderLayer == aRenderLayer)
			{
				return true;
			}
		}
		return false;
	}

	public static void cleanup()
	{
		for (int index = mRoot.Count - 1; index >= 0; index--)
		{
			mRoot.Remove(mRoot[index]);
		}
	}

	/// <summary>
	/// Linear search: with duplicate ids the earliest registered object wins, and null means none
	/// matched.
	/// </summary>
	static public Base getObject(UInt16 aId)
	{
		foreach(Base B in mRoot)
		{
			if (B.mControlData.mId == aId)
			{
				return B;
			}
		}
		return null;
	}

	public static void kill(Base aPtr)
	{
		foreach(Base B in mRoot)
		{
			if (B == aPtr)
			{
				// Returning right after Remove matters, since continuing the foreach over a
				// changed list would throw.
				mRoot.Remove(B);
				// A killed object no longer receives routed events.
				if (RouteManager.mRouteManager != null)
				{
					RouteManager.mRouteManager.unRegisterControlObject(B.getUId());
				}
				return;
			}
		}
	}

}

/// <summary>
/// One rule: when an event matching mIn arrives, mOut is delivered to mReceiver, the object
/// registered under mOut.mId.
/// </summary>
class RouteRow
{
	public ControlData mIn = new ControlData();
	public ControlData mOut = new ControlData();
	public Base mReceiver;
}

public class RouteManager
{
	private const int MAX_INIT_EVENT= 20;
	/// <summary>
	/// Set by the latest constructor; Base and its subclasses reach the manager only through this
	/// field and skip routing while it is null.
	/// </summary>
	public static RouteManager mRouteManager;
	private int mRouteTableLenght;
	private RouteRow[] mRouteTable;
	private int mActInitControlData;
	private ControlData[] mInitControlData = new ControlData[MAX_INIT_EVENT];
	private ControlData	mSender;

	public RouteManager()
	{
		mRouteManager = this;
		mRouteTableLenght = 0;
		mRouteTable = null;
		mActInitControlData = 0;
	}

	/// <summary>
	/// Reads aNum rows of six ints each: input id, event and value, then output id, event and
	/// value. Two rows use entries 0 to 11. Receivers start unset, so only objects created
	/// afterwards get linked.
	/// </summary>
	public void loadRuleTableL(int aNum, int[] aTable)
	{
		int	ptr = 0;
		mRouteTableLenght = aNum;	
		mRouteTable = new RouteRow[mRouteTableLenght];

		for (int cycles = 0; cycles < mRouteTableLenght; cycles ++)
		{
			mRouteTable[cycles]	= new RouteRow();
			mRouteTable[cycles].mIn.mId= (UInt16)aTable[ptr++];
			mRouteTable[cycles].mIn.mEvent = (UInt16)aTable[ptr++];
			mRouteTable[cycles].mIn.mValue = aTable[ptr++];
			mRouteTable[cycles].mOut.mId= (UInt16)aTable[ptr++];
			mRouteTable[cycles].mOut.mEvent = (UInt16)aTable[ptr++];
			mRouteTable[cycles].mOut.mValue = aTable[ptr++];
			mRouteTable[cycles].mReceiver = null;
		}
	}

	public void removeRuleTableL()
	{
		mRouteTableLenght = 0;
		mRouteTable = null;
		mActInitControlData= 0;
	}

	/// <summary>
	/// Links every row whose output id is aId; a later object with the same id replaces the earlier
	/// receiver.
	/// </summary>
	public void registerControlObject(UInt16 aId, Base aObject)
	{
		for (int cycles = 0; cycles < mRouteTableLenght; cycles++)
		{
			if (mRouteTable[cycles].mOut.mId == aId)
			{
				mRouteTable[cycles].mReceiver = aObject;
			}
		}
	}

	public void unRegisterControlObject(UInt16 aId)
	{
		for (int cycles = 0; cycles < mRouteTableLenght; cycles++)
		{
			if (mRouteTable[cycles].mOut.mId == aId)
			{
				mRouteTable[cycles].mReceiver = null;
			}
		}
	}

	public void processEvent(ControlData aControlData)
	{
		// INIT events are queued, not dispatched. Up to 20 are kept, and any beyond that are
		// dropped until processInitEvents empties the queue.
		if (aControlData.mEvent == (UInt16)ControlEvent.INIT)
		{
			if (mActInitControlData < MAX_INIT_EVENT)
			{
				mInitControlData[mActInitControlData] = aControlData;
				mActInitControlData++;
			}
			return;
		}
			
		doProcessEvent(aControlData);
	}

	/// <summary>
	/// Rows with the same input id must sit next to each other, because the scan stops at the first
	/// row after the run. Within the run, each row whose event also matches delivers its output.
	/// CHANGEDTO rows fire only when the value equals the row's input value, so a counter reaching
	/// 3 fires only rows whose input value is 3.
	/// </summary>
	private void doProcessEvent(ControlData aControlData)
	{
		int index = 0;
		if (mRouteTableLenght <= 0)
		{
			return;
		}

		while (mRouteTable[index].mIn.mId != aControlData.mId)
		{
			if (++index >= mRouteTableLenght)
				return;
		}

		while(mRouteTable[index].mIn.mId == aControlData.mId)
		{
			if (mRouteTable[index].mIn.mEvent == aControlData.mEvent)
			{
				if (mRouteTable[index].mReceiver != null)
				{
					// Readable via getSender while the receiver runs, so it can tell which rule
					// input caused the call.
					mSender = mRouteTable[index].mIn;
					if (aControlData.mEvent == (UInt16) ControlEvent.CHANGEDTO)
					{
						if (mRouteTable[index].mIn.mValue == aControlData.mValue)
						{
							mRouteTable[index].mReceiver.receiveEvent(mRouteTable[index].mOut);
						}
					}
					else
					{
						mRouteTable[index].mReceiver.receiveEvent(mRouteTable[index].mOut);
					}
					mSender = null;
				}
			}
			if (++index >= mRouteTableLenght)
				return;
		}
	}

	public void processInitEvents()
	{
		for (int cycles = 0; cycles < mActInitControlData; cycles++)
		{
			doProcessEvent(mInitControlData[cycles]);
		}
		mActInitControlData = 0;
	}

	public ControlData getSender()
	{
		return mSender;
	}
}

/// <summary>
/// Counts down each frame and sends TRIGGER when the time runs out.
/// </summary>
public class StageTimer: Base
{
	private float mTimer;

	public StageTimer(UInt16 aId, ExecuteLayer aExecuteLayer, RenderLayer aRenderLayer) :
		base (aId, aExecuteLayer, aRenderLayer) 
	{
		mTimer = 0;
	}

	public override void receiveEvent(ControlData aControlData)
	{
		switch ((ControlEvent)aControlData.mEvent)
		{
		case ControlEvent.ADDRND:
			// Always adds at least 0.1 on top of the random share scaled by the event value.
			mTimer += 0.1f + Game.fRnd() * aControlData.mValue;
			break;
		case ControlEvent.ADD:
			mTimer += aControlData.mValue;
			break;
		case ControlEvent.SET:
			setTimer(aControlData.mValue);
			break;
		case ControlEvent.KILL:
			kill(this);
			break;
		case ControlEvent.X:
			// Sets the timer to a sixtieth of the value: 120 gives 2.
			setTimer(aControlData.mValue / 60);
			break;
		}
	}

	public override void execute() 
	{
		// Runs only while positive, so setting zero or less stops it. Crossing zero fires TRIGGER
		// once, until the timer is set again.
		if (mTimer > 0)
		{
			mTimer -= Game.DT;
			if (mTimer <= 0)
			{
				UnityEngine.Debug.Log("Timer(" + mControlData.mId + ") Trigger!!!");
				setEvent(ControlEvent.TRIGGER);
				sendEvent(getControlData());
			}
		}	
	}

	private void setTimer(float aTime)
	{
		mTimer = aTime;
	}
}

/// <summary>
/// Keeps an integer and reports every change as CHANGEDTO with the new value, which rules can match
/// against exact counts.
/// </summary>
public class StageCounter: Base
{
	private int mCounter;
	bool mForceReset;
	public StageCounter(UInt16 aId, ExecuteLayer aExecuteLayer, RenderLayer aRenderLayer) :
		base (aId, aExecuteLayer, aRenderLayer) 
	{
		mCounter = 0;
		mForceReset = false;
	}

	public override void receiveEvent(ControlData aControlData)
	{
		switch ((ControlEvent)aControlData.mEvent)
		{
		case ControlEvent.SET:
			// Event values are rounded to the nearest integer: 2.6 sets 3.
			setCounter((int)UnityEngine.Mathf.Round(aControlData.mValue));
			setEvent(ControlEvent.CHANGEDTO);
			setValue(mCounter);
			sendEvent(getControlData());
			break;
		case ControlEvent.KILL:
			kill(this);
			break;
		case ControlEvent.ADD:
			mCounter += (int)UnityEngine.Mathf.Round(aControlData.mValue);
			setEvent(ControlEvent.CHANGEDTO);
			setValue(mCounter);
			sendEvent(getControlData());
			break;
		case ControlEvent.INCREASE:
			mCounter ++;
			setEvent(ControlEvent.CHANGEDTO);
			setValue(mCounter);
			sendEvent(getControlData());
			break;
		case ControlEvent.DECREASE:
			// At zero DECREASE is ignored, so it never makes the counter negative. From 1 it sends
			// CHANGEDTO with 0, then TRIGGER.
			if (mCounter != 0)
			{
				setEvent(ControlEvent.CHANGEDTO);
				setValue(mCounter-1);
				sendEvent(getControlData());
				if (--mCounter == 0)
				{
					setEvent(ControlEvent.TRIGGER);
					sendEvent(getControlData());
				}
			}
			break;
		}
	}

	private void setCounter(int aValue)
	{
		mCounter = aValue;
	}
}
