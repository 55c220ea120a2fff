/*
 * Runs one enemy state handler per frame. Update calls Run, which dispatches on the inherited
 * state. Each handler runs its enter step once, then its update and transition steps, and runs its
 * exit step if the transition changed the state. The shared enter flag is set again on that
 * change, so the new state's enter step runs on the next frame.
 */
using UnityEngine;

public class EnemyStateMachine : BaseEnemyStateMachine
{
	void Update()
	{
		Run();
	}

	void Run ()
	{
		// With no enemy reference, no handler runs and the machine stays in its current state.
		if (!enemy) return;
		
		switch (state)
		{	
			case Enemy.State.Init:
				State_Init();
				break;
			case Enemy.State.Idle:
				State_Idle();
				break;
			case Enemy.State.Roam:
				State_Roam();
				break;
			case Enemy.State.Follow:
				State_Follow();
				break;
			case Enemy.State.Attack:
				State_Attack();
				break;
			case Enemy.State.Dead:
				State_Dead();
				break;
		}
	}

	void State_Init()
	{
		if (enter)
		{
			Init_Enter();
			enter = false;
		}
		
		// Init has no update or transition step here, so it stays in Init until something else
		// changes the state.
		if (state != Enemy.State.Init)
			enter = true;
	}
	
	void State_Idle()
	{
		if (enter)
		{
			Idle_Enter();
			enter = false;
		}
		
		Idle_Update();
		
		Idle_Transition();
		
		// Idle has no exit step, unlike Roam, Follow, Attack and Dead.
		if (state != Enemy.State.Idle)
			enter = true;
	}

	void State_Roam()
	{
		if (enter)
		{
			Roam_Enter();
			enter = false;
		}
		
		Roam_Update();
		
		Roam_Transition();
		
		if (state != Enemy.State.Roam)
		{
			Roam_Exit();
			enter = true;
		}
	}

	void State_Follow()
	{
		if (enter)
		{
			Follow_Enter();
			enter = false;
		}
		
		Follow_Update();
		
		Follow_Transition();
		
		if (state != Enemy.State.Follow)
		{
			Follow_Exit();
			enter = true;
		}
	}

	void State_Attack()
	{
		if (enter)
		{
			Attack_Enter();
			enter = false;
		}
		
		Attack_Update();
		
		Attack_Transition();
		
		if (state != Enemy.State.Attack)
		{
			Attack_Exit();
			enter = true;
		}
	}

	void State_Dead()
	{
		if (enter)
		{
			Dead_Enter();
			enter = false;
		}
		
		Dead_Update();
		
		if (state != Enemy.State.Dead)
		{
			Dead_Exit();
			enter = true;
		}
	}
}
