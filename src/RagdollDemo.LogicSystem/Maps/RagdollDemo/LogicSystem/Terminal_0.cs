/*
 * Wires three buttons on a GUI object to spawn or remove map objects, but only after the owner
 * entity is post-created and a logic system manager exists. Two buttons create an entity of a
 * given type at a named spawn point when no physics-bearing object occupies the space around it.
 * The third deletes map children whose type is either of those two.
 */
using System;
using Engine;
using Engine.Utils;
using Engine.EntitySystem;
using Engine.MathEx;
using Engine.UISystem;
using Engine.MapSystem;
using Engine.EntitySystem.LogicSystem;
using Engine.PhysicsSystem;
using Engine.SoundSystem;
using GameCommon;
using GameEntities;
using GameEntities.Components;

namespace Maps_RagdollDemo_LogicSystem_LogicSystemScripts
{
	public class Terminal_0 : Engine.EntitySystem.LogicSystem.LogicEntityObject
    {
        private GameGuiObject __ownerEntity;

        public Terminal_0(GameGuiObject ownerEntity)
            : base(ownerEntity)
        {
            __ownerEntity = ownerEntity;
            // Handlers are attached only on post-creation, and are skipped entirely when no
            // LogicSystemManager instance exists.
            ownerEntity.PostCreated += delegate(Entity __entity, bool loaded)
            {
                if (LogicSystemManager.Instance == null)
                {
                    return;
                }
                PostCreated(loaded);
            };
        }
        public GameGuiObject Owner
        {
            get { return __ownerEntity; }
        }

        public void PostCreated(bool loaded)
        {
            ((EButton)Owner.MainControl.Controls["CreateRagdoll"]).Click +=
                delegate(EButton sender)
                {
                    CreateEntity("GirlDead", (SpawnPoint)Entities.Instance.GetByName(
                        "SpawnPoint_Ragdoll"));
                };

            ((EButton)Owner.MainControl.Controls["CreateCharacter"]).Click +=
                delegate(EButton sender)
                {
                    CreateEntity("Girl", (SpawnPoint)Entities.Instance.GetByName(
                        "SpawnPoint_Character"));
                };

            ((EButton)Owner.MainControl.Controls["Clear"]).Click +=
                delegate(EButton sender)
                {
                    foreach (var child in Map.Instance.Children)
                    {
                        // Matching is by type name, so one click clears both ragdolls and
                        // characters.
                        if (child.Type.Name == "GirlDead" || child.Type.Name == "Girl")
                        {
                            child.SetDeleted();
                        }
                    }
                };

        }

        public void CreateEntity(string typeName, SpawnPoint spawnPoint)
        {
            bool free = true;
            var bounds = new Bounds(spawnPoint.Position);
            // The bounds start as a single point and grow by 0.5, 0.5 and 1 along X, Y and Z.
            bounds.Expand(new Vec3(.5f, .5f, 1));
            Map.Instance.GetObjects(bounds, delegate(MapObject o)
            {
                if (o.PhysicsModel != null)
                {
                    // Any object with a physics model blocks spawning, so repeated clicks do not
                    // stack bodies at the same point.
                    free = false;
                }
            });
            if (!free)
            {
                return;
            }

            var obj = (MapObject)Entities.Instance.Create(typeName, Map.Instance);
            // Position and rotation are set before PostCreate, so the entity finishes creation
            // already at the spawn point.
            obj.Position = spawnPoint.Position;
            obj.Rotation = spawnPoint.Rotation;
            obj.PostCreate();
        }

    }
}
