/*
 * Base class for every scene object that mirrors a session participant. It stores the
 * participant's Guid and ItemId and registers itself with SessionAgentManager on Initialize. Each
 * frame, Update first runs the built-in movement toward _targetPosition while the agent is alive,
 * then the subclass hook updateAction. Subclasses supply the damage and heal reactions and may
 * override movement, killing and removal.
 */
using System;
using System.Linq;
using GameCommonLibrary.MessagePackContent.Item;
using GameCommonLibrary.MessagePackContent.World.SOI;
using UnityEngine;

namespace FPS
{
    public abstract class SessionAgent : MonoBehaviour
    {
        [SerializeField]
        protected float _moveToTargetLimit;

        protected Guid _guid;
        public Guid Guid =>_guid;  
        protected ItemId _itemId;
        public ItemId ItemId => _itemId;
        protected bool _agentDead;
        public bool AgentDead => _agentDead;
        protected SessionAgentManager _sessionManager;
        /// <summary>
        /// A new SessionObjectInfo is built on every read from the current Guid and ItemId.
        /// </summary>
        public SessionObjectInfo SessionInfo => new SessionObjectInfo(_guid, ItemId);
        protected CapsuleCollider _body;
        public CapsuleCollider Body => _body;
        protected bool _move;
        protected Vector3 _targetPosition;
        protected float _moveSpeed = 0.7f;
        protected Action updateAction;

        /// <summary>
        /// Registers with the manager before reading the CapsuleCollider. If this GameObject has no
        /// CapsuleCollider, Body stays null.
        /// </summary>
        public virtual void Initialize(Guid sessionGuid, ItemId itemId, SessionAgentManager sessionManager)
        {
            _guid = sessionGuid;
            _itemId = itemId;
            _sessionManager = sessionManager;
            sessionManager.AddSesionAgent(this);

            _body = GetComponent<CapsuleCollider>();
        }

        /// <summary>
        /// updateAction still runs after the agent is dead. Only the built-in movement stops.
        /// </summary>
        protected void Update()
        {
            UpdateAgent();

            updateAction?.Invoke();
        }

        private void UpdateAgent()
        {
            if (_agentDead)
                return;

            if (_move)
            {
                ProcessMove();
            }
        }

        public abstract void DamageAgentReaction();

        public abstract void HealAgentReaction();

        public virtual void DamageTargetReaction(SessionAgent target)
        {
            Debug.Log(new NotImplementedException());
        }

        /// <summary>
        /// When other agents stand near the target and this agent is already inside
        /// _moveToTargetLimit, no move starts. For example, with a limit of 2, another agent at the
        /// target, and this agent 1.5 away, _move stays false.
        /// </summary>
        public virtual void MoveAgentReaction(Vector3 position)
        {
            _targetPosition = position;
            var calculated = CalculateMoveRange(_targetPosition, out var range);
            if (calculated && Vector3.Distance(transform.position, _targetPosition) < range)
            {
                _move = false;
            }
            else
            {
                _move = true;
            }
        }

        public virtual void KillAgentReaction()
        {
            _agentDead = true;
        }

        /// <summary>
        /// With no other agents near the target it moves until within 0.005 units; otherwise it
        /// stops once within _moveToTargetLimit.
        /// </summary>
        protected virtual void ProcessMove()
        {
            var calculated = CalculateMoveRange(_targetPosition, out var range);
            if (!calculated)
            {
                if (Vector3.Distance(transform.position, _targetPosition) > 0.005f)
                {
                    Move();
                }
                else
                {
                    _move = false;
                }
            }
            else if (Vector3.Distance(transform.position, _targetPosition) > range)
            {
                Move();
            }
            else
            {
                _move = false;
            }
        }

        protected virtual void Move()
        {
            // Speed is in units per second. At 0.7 and a 0.02 s frame, the agent advances 0.014
            // units per frame without overshooting the target.
            transform.position = Vector3.MoveTowards(transform.position, _targetPosition, _moveSpeed * Time.deltaTime);
        }

        /// <summary>
        /// Destroying the GameObject does not unregister the agent from SessionAgentManager.
        /// </summary>
        public virtual void RemoveSessionAgent()
        {
            Destroy(gameObject);
        }

        public void WaprAgentPosition(Vector3 position)
        {
            // Only x and z are taken from the argument. The current height is kept.
            position.y = transform.position.y;
            transform.position = position;
        }

        public virtual void DamageOtherAgent(SessionAgent[] targets, ItemId itemId)
        {
            Debug.Log(new NotImplementedException());
        }

        /// <summary>
        /// The range check leaves out this agent itself.
        /// </summary>
        private bool CalculateMoveRange(Vector3 point, out float range)
        {
            // GetObjectInRange includes this agent when it is near the point, hence the filter
            // below.
            var targets = _sessionManager.GetObjectInRange(point, _moveToTargetLimit);
            if (targets != null && targets.Any(t => t != this))
            {
                range = _moveToTargetLimit;
                return true;
            }
            range = 0;
            return false;
        }

        protected void OnDrawGizmosSelected()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, _moveToTargetLimit);
        }
    }
}
