/*
 * Small replacement of the physics library's simulator (2.x API), handing the simulation to an
 * Aether.Physics2D world. The game works in pixels and Aether in metres: one 64-pixel tile is one
 * metre, so the game's speeds fit Aether's slop and per-step translation limits. What the
 * factories create with a simulator is registered here. Each Update is one Aether step; in
 * Aether's pre-solve callback every touching pair of geoms is reported once per step to the
 * OnCollision handlers of both geoms, and a false from either one disables that contact for the
 * step. A pair that touched in the previous step and no longer does is reported to OnSeparation.
 */
using System;
using System.Collections.Generic;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using AetherContact = nkast.Aether.Physics2D.Dynamics.Contacts.Contact;
using AetherManifold = nkast.Aether.Physics2D.Collision.Manifold;
using AetherPoints = nkast.Aether.Physics2D.Common.FixedArray2<nkast.Aether.Physics2D.Common.Vector2>;
using AetherVector2 = nkast.Aether.Physics2D.Common.Vector2;
using AetherWorld = nkast.Aether.Physics2D.Dynamics.World;

namespace FarseerGames.FarseerPhysics
{
    /// <summary>
    /// Steps the bodies and geoms registered by the factories and reports their contacts.
    /// </summary>
    public class PhysicsSimulator
    {
        /// <summary>
        /// Pixels in one metre of the Aether world.
        /// </summary>
        internal const float PixelsPerMetre = 64f;

        private AetherWorld world;
        private List<Body> bodies = new List<Body>();

        // Aether refuses changes to its world while it steps, so adds and removals asked for by a
        // collision handler wait here until the step is over.
        private List<Action> pendingChanges = new List<Action>();

        // The pairs touching in this step and in the previous one, each with whether it stays
        // solid (no handler returned false).
        private Dictionary<(Geom, Geom), bool> touchingPairs = new Dictionary<(Geom, Geom), bool>();
        private Dictionary<(Geom, Geom), bool> previousTouchingPairs = new Dictionary<(Geom, Geom), bool>();

        /// <summary>
        /// Gravity in pixels per second squared; +Y is down.
        /// </summary>
        public PhysicsSimulator(Vector2 gravity)
        {
            world = new AetherWorld(ToMetres(gravity));
            world.ContactManager.PreSolve += OnPreSolve;
        }

        internal static AetherVector2 ToMetres(Vector2 pixels)
        {
            return new AetherVector2(pixels.X / PixelsPerMetre, pixels.Y / PixelsPerMetre);
        }

        internal static Vector2 ToPixels(AetherVector2 metres)
        {
            return new Vector2(metres.X * PixelsPerMetre, metres.Y * PixelsPerMetre);
        }

        internal void Add(Body body)
        {
            RunOrDefer(delegate
            {
                if (body.AetherBody.World == null)
                {
                    world.Add(body.AetherBody);
                    body.ApplyBodyType();
                    bodies.Add(body);
                }
            });
        }

        /// <summary>
        /// A body made without a simulator joins it with its first geom.
        /// </summary>
        internal void Add(Geom geom)
        {
            RunOrDefer(delegate
            {
                Add(geom.Body);
                geom.Body.AetherBody.Add(geom.Fixture);
                geom.Body.ResetMass();
            });
        }

        /// <summary>
        /// Takes the body and the geoms on it out of the simulation.
        /// </summary>
        public void Remove(Body body)
        {
            RunOrDefer(delegate
            {
                if (body.AetherBody.World == world)
                {
                    world.Remove(body.AetherBody);
                }
                bodies.Remove(body);
            });
        }

        public void Remove(Geom geom)
        {
            RunOrDefer(delegate
            {
                // A geom whose body has already been removed left the world with it.
                if (geom.Fixture.Body != null && geom.Fixture.Body.World == world)
                {
                    geom.Fixture.Body.Remove(geom.Fixture);
                    geom.Body.ResetMass();
                }
            });
        }

        /// <summary>
        /// Forgets every body and geom, and the pairs that were touching.
        /// </summary>
        public void Clear()
        {
            world.Clear();
            bodies.Clear();
            pendingChanges.Clear();
            touchingPairs.Clear();
            previousTouchingPairs.Clear();
        }

        /// <summary>
        /// One step of the given length in seconds.
        /// </summary>
        public void Update(float dt)
        {
            // The bodies' velocity fields, impulses and forces go to Aether, and come back after.
            foreach (Body body in bodies)
            {
                body.PushState();
            }

            world.Step(dt);

            for (int i = 0; i < pendingChanges.Count; i++)
            {
                pendingChanges[i]();
            }
            pendingChanges.Clear();

            foreach (Body body in bodies)
            {
                body.PullState();
            }

            ReportSeparations();
        }

        private void RunOrDefer(Action change)
        {
            if (world.IsLocked)
            {
                pendingChanges.Add(change);
            }
            else
            {
                change();
            }
        }

        /// <summary>
        /// Aether may call this more than once per step for a contact (again when it solves a time
        /// of impact); the handlers run on the first call and their answer is kept for the rest.
        /// </summary>
        private void OnPreSolve(AetherContact contact, ref AetherManifold oldManifold)
        {
            // Aether also calls it for pairs whose bounding boxes overlap but whose shapes do not.
            if (!contact.IsTouching)
            {
                return;
            }

            Geom geomA = (Geom)contact.FixtureA.Tag;
            Geom geomB = (Geom)contact.FixtureB.Tag;
            bool solid;
            if (!touchingPairs.TryGetValue((geomA, geomB), out solid))
            {
                solid = ReportCollision(contact, geomA, geomB);
                touchingPairs[(geomA, geomB)] = solid;
            }

            if (!solid)
            {
                contact.Enabled = false;
            }
        }

        /// <summary>
        /// Calls both geoms' OnCollision; false when either returns false. The moving geom comes
        /// first, and every contact normal points from the second geom into the first, so against
        /// a static geom it points away from that geom.
        /// </summary>
        private bool ReportCollision(AetherContact contact, Geom geomA, Geom geomB)
        {
            bool swap = geomA.Body.IsStatic && !geomB.Body.IsStatic;
            Geom geom1 = swap ? geomB : geomA;
            Geom geom2 = swap ? geomA : geomB;

            AetherVector2 normal;
            AetherPoints points;
            contact.GetWorldManifold(out normal, out points);
            // Aether's normal points from its geom A to its geom B.
            Vector2 contactNormal = swap ? new Vector2(normal.X, normal.Y) : new Vector2(-normal.X, -normal.Y);

            int pointCount = contact.Manifold.PointCount;
            ContactList contactList = new ContactList(pointCount);
            for (int i = 0; i < pointCount; i++)
            {
                Contact point = new Contact();
                point.Position = ToPixels(points[i]);
                point.Normal = contactNormal;
                contactList.Add(point);
            }

            // The handlers read and change the bodies' velocity fields and impulses, so the fields
            // are brought up to date first and handed back before Aether solves the step.
            geom1.Body.PullState();
            geom2.Body.PullState();

            bool solid = true;
            if (geom1.OnCollision != null && !geom1.OnCollision(geom1, geom2, contactList))
            {
                solid = false;
            }
            if (geom2.OnCollision != null && !geom2.OnCollision(geom2, geom1, contactList))
            {
                solid = false;
            }

            geom1.Body.PushState();
            geom2.Body.PushState();
            return solid;
        }

        private void ReportSeparations()
        {
            foreach ((Geom, Geom) pair in previousTouchingPairs.Keys)
            {
                if (!touchingPairs.ContainsKey(pair))
                {
                    if (pair.Item1.OnSeparation != null)
                    {
                        pair.Item1.OnSeparation(pair.Item1, pair.Item2);
                    }
                    if (pair.Item2.OnSeparation != null)
                    {
                        pair.Item2.OnSeparation(pair.Item2, pair.Item1);
                    }
                }
            }

            Dictionary<(Geom, Geom), bool> lastStep = previousTouchingPairs;
            previousTouchingPairs = touchingPairs;
            touchingPairs = lastStep;
            touchingPairs.Clear();
        }
    }
}
