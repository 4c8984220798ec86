using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace GameStateManagement.States
{
    /// <summary>
    /// Holds states in a list and runs only the current one. The current state's Update return
    /// value selects the next state by ID.
    /// </summary>
    public class FiniteStateMachine : GameComponent
    {
       
        private GameCore m_gameCore;

        /// <summary>
        /// Index into m_states, starting at 0, which is the initial state.
        /// </summary>
        private int m_currentStateIndex;
        private int m_previousState;

        /// <summary>
        /// This will store our states for us to use and switch within.
        /// </summary>
        private List<State> m_states = new List<State>();

        /// <summary>
        /// Constructs our new FSM (Finite State Machine). 
        /// REQUIRES an initial state to be passed as the 2nd argument.
        /// </summary>
        /// <param name="game">Our Game Core</param>
        /// <param name="initialState">The Initial State</param>
        public FiniteStateMachine(GameCore game, State initialState) : base(game) 
        {
            // The initial state is entered immediately on construction, before any Update.
            m_states.Add(initialState);
            this.CurrentState.Enter();
            m_gameCore = game;
        }

        /// <summary>
        /// Initializes
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Updates
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            // An ID returned that matches no registered state leaves the current state running,
            // because SwitchState finds no match and calls neither Exit nor Enter.
            m_previousState = this.m_states[m_currentStateIndex].ID;

            // Our State Switching...
            int nextState = this.m_states[m_currentStateIndex].Update(gameTime);

            // Switch if desired. If all is the same...no need.
            if(m_previousState != nextState)
                this.SwitchState(nextState);

            base.Update(gameTime);
        }

        /// <summary>
        /// Adds a state to our State Machine.
        /// </summary>
        /// <param name="state">Our state to add into the List of States.</param>
        public void AddState(State state)
        {
            // We don't want duplicates of our IDs in any way.
            // It will mess up switching, updating and such.
            bool canAdd = true;

            // Brute force check method.
            foreach (State _state in m_states)
            {
                // Duplicates are rejected silently, so the first state with a given ID keeps it.
                if (state.ID == _state.ID){
                    canAdd = false; //WE HAVE A DUPLICATE ID!!!!!
                    break;
                }
            }

            // Great adds the state.
            if(canAdd)
                m_states.Add(state);
        }

        /// <summary>
        /// Removes a state from our State machine.
        /// </summary>
        /// <param name="id">The ID of the state we would like to remove.</param>
        public void RemoveState(int id)
        {
            // Never remove our LAST state. The game will never function correctly!!!
            if (m_states.Count != 1)
            {
                // The break is required because removing an item invalidates the foreach
                // enumerator.
                foreach (State state in this.m_states)
                {
                    if (id == state.ID)
                    {
                        // States after the removed one move down a place, so the current index
                        // moves with its state, and stays in the list when the last one goes.
                        if (m_states.IndexOf(state) < m_currentStateIndex || m_currentStateIndex == m_states.Count - 1)
                            m_currentStateIndex--;
                        m_states.Remove(state);
                        break; //our job is done!!!
                    }
                }
            }
        }

        /// <summary>
        /// Removes a state from our State machine.
        /// </summary>
        /// <param name="name">Name of the state we would like to remove.</param>
        public void RemoveState(string name)
        {
            // Never remove our LAST state, as in the ID overload.
            if (m_states.Count == 1)
                return;

            foreach (State state in this.m_states)
            {
                if (name == state.Name)
                {
                    // The break is required here too, and the current index is kept as in the
                    // ID overload.
                    if (m_states.IndexOf(state) < m_currentStateIndex || m_currentStateIndex == m_states.Count - 1)
                        m_currentStateIndex--;
                    m_states.Remove(state);
                    break; //this states job is completed
                }
            }
        }

        /// <summary>
        /// Gets the current, our current in use state.
        /// </summary>
        public State CurrentState
        {
            // Throws if the index is past the end of the list.
            get { return this.m_states[m_currentStateIndex]; }
        }

        /// <summary>
        /// Gets a state from our state machine.
        /// </summary>
        /// <param name="id">The ID of the state we wish to get</param>
        public State GetState(int id)
        {
           // Linear search. The first match wins.
           foreach(State state in this.m_states)
               if(id == state.ID)
                   return state;

            // No state with this ID, so return null.
            // ex: If(machine.GetState(1) != null) 
           return null;
        }

        /// <summary>
        /// Gets a state from our state machine.
        /// </summary>
        /// <param name="name">The name of the state we wish to get.</param>
        public State GetState(string name)
        {
           foreach (State state in this.m_states)
               if (name == state.Name)
                   return state; // got the state, huzzah!

            // no state
            return null;
        }

        /// <summary>
        /// Switches our states by ID and state machine.
        /// </summary>
        /// <param name="id">Switch through state using ID. </param>
        public void SwitchState(int id)
        {
            int index = 0;

            foreach (State state in this.m_states)
            {
                if (id == state.ID)
                {
                    // Exit runs before the index changes and Enter runs after it. Switching to the
                    // current ID exits and re-enters the same state.
                    this.ExitState(m_states[m_currentStateIndex]);
                    m_currentStateIndex = index;
                    this.EnterState(m_states[m_currentStateIndex]);
                    break;
                }
                index++;
            }
        }

        /// <summary>
        /// Switches our states by name and state machine.
        /// </summary>
        /// <param name="name">Switch through state using name. </param>
        public void SwitchState(string name)
        {
            int index = 0;

            foreach (State state in this.m_states)
            {
                if (name == state.Name)
                {
                    this.ExitState(m_states[m_currentStateIndex]);
                    m_currentStateIndex = index;
                    this.EnterState(m_states[m_currentStateIndex]);
                    break;
                }
                index++;
            }
        }

        /// <summary>
        /// This method is called when we enter a state before we update, do our logic, and draw.
        /// </summary>
        /// <param name="state">The state to enter.</param>
        private void EnterState(State state)
        {
            state.Enter();
        }

        /// <summary>
        /// We call out Exit methods here for cleaning up, removing objects and such. 
        /// </summary>
        /// <param name="state">The state to exit.</param>
        private void ExitState(State state)
        {
            state.Exit();
        }
    }

    // Code is pretty much self explanitory here, huh.
    public class State
    {
        // Thats right you can place your game core in to yoru states and use it, NEAT!
        private GameCore m_gameCore;

        /// <summary>
        /// This is the ID attached to the state. Used to retrieve states within our state machine or
        /// for switching states.
        /// </summary>
        private int m_id;

        /// <summary>
        /// This is the name tied into the state, use to retrieve states or switch states.
        /// </summary>
        private string m_name;

        /// <summary>
        /// ID and name are fixed for the state's lifetime. The machine relies on unique IDs.
        /// </summary>
        public State(GameCore game ,int stateID, string stateName)
        {
            m_id = stateID;
            m_name = stateName;
            m_gameCore = game;
        }

        /// <summary>
        /// The Current State ID
        /// </summary>
        public int ID
        {
            get { return this.m_id; }
        }

        /// <summary>
        /// The Current State Name
        /// </summary>
        public string Name
        {
            get { return this.m_name; }
        }

        public GameCore GameCore
        {
            get { return m_gameCore; }
        }

        public virtual void Exit()
        {
            return;
        }

        public virtual void Enter()
        {
            return;
        }

        /// <summary>
        /// Used to call out updates for our states.
        /// This is mainly used to switch states, determine
        /// when we need to switch and such.
        /// It could be placed elsewhere, but its a good method to manager
        /// our states :D
        /// </summary>
        /// <param name="gameTime"></param>
        /// <returns>The ID of the state that should be active next.</returns>
        public virtual int Update(GameTime gameTime)
        {
            // By default a state returns its own ID, which the machine treats as "stay in this
            // state".
            return this.m_id; 
        }
    }
}
