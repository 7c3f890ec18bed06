/*
 * Eases parts of the plane model toward preset local rotations, and for two speed groups
 * positions, that match the current steering and throttle states. Other code sets those states
 * through the three Change methods. Every FixedUpdate then moves each listed transform 20% of the
 * remaining way toward its state's target. Targets reach the model gradually and a mid-way switch
 * blends from wherever the part is, with targets paired to transforms by list order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaneEffectManager : MonoBehaviour
{
	/// <summary>
	/// In PlayEffect, Right reads m_LeftList and Left reads m_RightList.
	/// </summary>
	public enum PlaneState
	{
		Init,
		Left,
		Right,
		Up,
		Down
	}
	public enum SpeedState
	{
		Idle,
		Add,
		Reduce
	}
	
	public enum SpeedStateC
	{
		Idle,
		Add,
		Reduce
	}
	
	/// <summary>
	/// The i-th transform here takes the i-th entry of whichever rotation list matches m_state.
	/// </summary>
	public List<Transform> m_PlaneList = new List<Transform>();
	public List<Vector3> m_InitList = new List<Vector3>();
	public List<Vector3> m_LeftList = new List<Vector3>();
	public List<Vector3> m_RightList = new List<Vector3>();
	public List<Vector3> m_UpList = new List<Vector3>();
	public List<Vector3> m_DownList = new List<Vector3>();
	
	/// <summary>
	/// Each transform takes its rotation from a m_Speed*List and its position from the matching
	/// m_Speed*PList at the same index.
	/// </summary>
	public List<Transform> m_SpeedList = new List<Transform>();
	public List<Vector3> m_SpeedInitList = new List<Vector3>();
	public List<Vector3> m_SpeedAddList = new List<Vector3>();
	public List<Vector3> m_SpeedReduceList = new List<Vector3>();
	public List<Vector3> m_SpeedInitPList = new List<Vector3>();
	public List<Vector3> m_SpeedAddPList = new List<Vector3>();
	public List<Vector3> m_SpeedReducePList = new List<Vector3>();
	
	/// <summary>
	/// A second, independent group driven by m_speedstateC.
	/// </summary>
	public List<Transform> m_SpeedListC = new List<Transform>();
	public List<Vector3> m_SpeedInitListC = new List<Vector3>();
	public List<Vector3> m_SpeedAddListC = new List<Vector3>();
	public List<Vector3> m_SpeedReduceListC = new List<Vector3>();
	public List<Vector3> m_SpeedInitPListC = new List<Vector3>();
	public List<Vector3> m_SpeedAddPListC = new List<Vector3>();
	public List<Vector3> m_SpeedReducePListC = new List<Vector3>();
	/// <summary>
	/// Enum fields start at their first value, so the Init and Idle targets apply until a Change
	/// method is called.
	/// </summary>
	private PlaneState m_state;
	
	private SpeedState m_speedstate;
	private SpeedStateC m_speedstateC;
	
	public void ChangeState(PlaneState state)
	{
		m_state = state;
	}
	
	public void ChangeSpeedState(SpeedState state)
	{
		m_speedstate = state;
	}
	
	public void ChangeSpeedStateC(SpeedStateC state)
	{
		m_speedstateC = state;
	}
	
	/// <summary>
	/// Only the first Count transforms of the state's rotation list are moved, because the index
	/// advances only when a target exists. The position list is read with the same index, so it
	/// needs at least as many entries.
	/// </summary>
	private void PlaySpeedEffect()
	{
		if(m_SpeedList.Count <=0)
		{
			return;
		}
		if(m_speedstate == SpeedState.Idle)
		{
			int i = 0;
			foreach(Transform child in m_SpeedList)
			{
				if(m_SpeedInitList.Count > i)
				{
					ChangeRotate(child,m_SpeedInitList[i]);
					ChangePosition(child,m_SpeedInitPList[i]);
					i++;
				}
				
			}
		}
		else if(m_speedstate == SpeedState.Add)
		{
			int i = 0;
			foreach(Transform child in m_SpeedList)
			{
				if(m_SpeedAddList.Count > i)
				{
					ChangeRotate(child,m_SpeedAddList[i]);
					ChangePosition(child,m_SpeedAddPList[i]);
					i++;
				}
			}
		}
		else if(m_speedstate == SpeedState.Reduce)
		{
			int i = 0;
			foreach(Transform child in m_SpeedList)
			{
				if(m_SpeedReduceList.Count > i)
				{
					ChangeRotate(child,m_SpeedReduceList[i]);
					ChangePosition(child,m_SpeedReducePList[i]);
					i++;
				}
			}
		}
	}
	
	/// <summary>
	/// Same rules as PlaySpeedEffect, for the second speed group.
	/// </summary>
	private void PlaySpeedEffectC()
	{
		if(m_SpeedListC.Count <=0)
		{
			return;
		}
		if(m_speedstateC == SpeedStateC.Idle)
		{
			int i = 0;
			foreach(Transform child in m_SpeedListC)
			{
				if(m_SpeedInitListC.Count > i)
				{
					ChangeRotate(child,m_SpeedInitListC[i]);
					ChangePosition(child,m_SpeedInitPListC[i]);
					i++;
				}
				
			}
		}
		else if(m_speedstateC == SpeedStateC.Add)
		{
			int i = 0;
			foreach(Transform child in m_SpeedListC)
			{
				if(m_SpeedAddListC.Count > i)
				{
					ChangeRotate(child,m_SpeedAddListC[i]);
					ChangePosition(child,m_SpeedAddPListC[i]);
					i++;
				}
			}
		}
		else if(m_speedstateC == SpeedStateC.Reduce)
		{
			int i = 0;
			foreach(Transform child in m_SpeedListC)
			{
				if(m_SpeedReduceListC.Count > i)
				{
					ChangeRotate(child,m_SpeedReduceListC[i]);
					ChangePosition(child,m_SpeedReducePListC[i]);
					i++;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Rotation only; the steering group has no position targets.
	/// </summary>
	private void PlayEffect()
	{
		if(m_PlaneList.Count <=0)
		{
			return;
		}
		if(m_state == PlaneState.Init)
		{
			int i = 0;
			foreach(Transform child in m_PlaneList)
			{
				if(m_InitList.Count > i)
				{
					ChangeRotate(child,m_InitList[i]);
					i++;
				}
				
			}
		}
		else if(m_state == PlaneState.Right)
		{
			int i = 0;
			foreach(Transform child in m_PlaneList)
			{
				if(m_LeftList.Count > i)
				{
					ChangeRotate(child,m_LeftList[i]);
					i++;
				}
			}
		}
		else if(m_state == PlaneState.Left)
		{
			int i = 0;
			foreach(Transform child in m_PlaneList)
			{
				if(m_RightList.Count > i)
				{
					ChangeRotate(child,m_RightList[i]);
					i++;
				}
			}
		}
		else if(m_state == PlaneState.Up)
		{
			int i = 0;
			foreach(Transform child in m_PlaneList)
			{
				if(m_UpList.Count > i)
				{
					ChangeRotate(child,m_UpList[i]);
					i++;
				}
			}
		}
		else if(m_state == PlaneState.Down)
		{
			int i = 0;
			foreach(Transform child in m_PlaneList)
			{
				if(m_DownList.Count > i)
				{
					ChangeRotate(child,m_DownList[i]);
					i++;
				}
			}
		}
	}
	
	/// <summary>
	/// Each call covers 20% of the remaining rotation, so after 10 steps roughly 0.8^10, about 11%,
	/// is left.
	/// </summary>
	private void ChangeRotate(Transform from,Vector3 to)
	{
		Quaternion q;
		q = new Quaternion();
		q.eulerAngles = to;
		from.localRotation = Quaternion.Lerp(from.localRotation,q,0.2f);
	}
	
	/// <summary>
	/// Moving from 0 toward 10 gives 2, then 3.6, then 4.88, closing 20% of the gap each step.
	/// </summary>
	private void ChangePosition(Transform from,Vector3 to)
	{
		from.localPosition = Vector3.Lerp(from.localPosition,to,0.2f);
	}
	
	/// <summary>
	/// Runs at the physics rate, so blend speed follows the fixed timestep rather than the frame
	/// rate.
	/// </summary>
	void FixedUpdate()
	{
		PlayEffect();
		PlaySpeedEffect();
		PlaySpeedEffectC();
	}
}
