/*
 * Runs a queue of states one after another. Each State carries optional enter, execute, exit,
 * pause and resume callbacks plus a Transition whose Update returns true while the state should
 * continue. Start dequeues and enters the first state. Each Update then executes the current
 * state, and when its transition ends, exits it and enters the next, returning false once the
 * queue is exhausted. Pause halts execution, so time transitions stop counting down until Resume.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class SequenceFSM {

    //////////////////////////////////////////////////////
    /////////////////// Private Class ////////////////////
    //////////////////////////////////////////////////////

    public class State
    {
        System.Action onEnter;
        System.Action onExecute;
        System.Action onExit;
        System.Action onPause;
        System.Action onResume;

        Transition trans;

        public void SetTransition(Transition t)
        {
            trans = t;
        }

        /// <summary>
        /// True once the transition reports it is finished, meaning its Update returned false.
        /// </summary>
        public bool IsTransition()
        {
            return trans.Update() == false;
        }

        public void SetEnter(System.Action action)
        {
            onEnter = action;
        }

        public void SetExecute(System.Action action)
        {
            onExecute = action;
        }

        public void SetExit(System.Action action)
        {
            onExit = action;
        }

        public void SetPause(System.Action action)
        {
            onPause = action;
        }

        public void SetResume(System.Action action)
        {
            onResume = action;
        }

        public void DoEnter()
        {
            if(onEnter != null)
                onEnter();
        }

        public void DoExecute()
        {
            if (onExecute != null)
                onExecute();
        }

        public void DoExit()
        {
            if (onExit != null)
                onExit();
        }

        public void DoPause()
        {
            if (onPause != null)
                onPause();
        }

        public void DoResume()
        {
            if (onResume != null)
                onResume();
        }

    }

    public interface Transition
    {
        bool Update();
    }

    class TimeTransition : Transition
    {
        public float Due;

        public bool Update()
        {
            // Counts down by frame time, so a due of 1 second takes about 60 calls at 60 frames
            // per second.
            Due -= Time.deltaTime;
            return Due > 0f;
        }
    }

    //////////////////////////////////////////////////////
    ////////////////// Private Variable //////////////////
    //////////////////////////////////////////////////////
    State currentState;

    Queue<State> states;

    bool isPause;

    //////////////////////////////////////////////////////
    /////////////////// Public Method ////////////////////
    //////////////////////////////////////////////////////

    public SequenceFSM()
    {
        states = new Queue<State>();
    }

    /// <summary>
    /// Does nothing with an empty queue, which leaves Update returning false.
    /// </summary>
    public void Start()
    {
        // 등록된 상태가 없을 시 무시
        if (states.Count == 0)
            return;

        // 현재 상태에 등록된 상태 할당
        currentState = states.Dequeue();

        // 상태 진입시 동작
        currentState.DoEnter();
    }

    /// <summary>
    /// Returns false when there is no current state. While paused it returns true before DoExecute
    /// and the transition check, so a TimeTransition keeps its remaining time. The next state is
    /// entered in the same call that ends the previous one but first executes on the following
    /// Update. Once the queue is empty the current state is cleared, so every later call returns
    /// false.
    /// </summary>
    public bool Update()
    {
        // 현재 상태가 null일 시 실패
        if (currentState == null)
            return false;
                
        // 일시정지 상태면 성공
        if (isPause == true)
            return true;

        // 상태 동작
        currentState.DoExecute();

        // 상태 변경 조건이 검출되었다면
        if(currentState.IsTransition())
        {
            // 상태 종료시 동작
            currentState.DoExit();
            
            // 남은 등록 상태가 없다면 실패
            if (states.Count == 0)
            {
                currentState = null;
                return false;
            }

            // 등록된 상태 후행
            currentState = states.Dequeue();

            // 상태 진입시 동작
            currentState.DoEnter();
        }

        // 성공
        return true;
    }
    
    public void Pause()
    {
        isPause = true;
        if(GameUtility.IsNotNull(currentState))
        {
            currentState.DoPause();
        }
        
    }
    
    public void Resume()
    {
        isPause = false;
        if (GameUtility.IsNotNull(currentState))
        {
            currentState.DoResume();
        }
    }

    /// <summary>
    /// 지정 시간 만큼 대기
    /// </summary>
    /// <param name="due"></param>
    public SequenceFSM.State AddTimeState(float due)
    {
        // Only the transition is set here. Callers add behaviour through the returned State's
        // setters, and states run in the order they were added.
        State state = new State();
        TimeTransition t = new TimeTransition();

        t.Due = due;

        state.SetTransition(t);

        states.Enqueue(state);
        return state;
    }
    
}
