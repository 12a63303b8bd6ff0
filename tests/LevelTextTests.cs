/*
 * Parses level spawn text into a root modifier plus a flat list whose entries point at one another
 * by index, and checks that the three shipped levels use seven modifier kinds between them. A
 * second test runs a game for 600 frames and checks that the first initial spawning thread places
 * platform rows in whole steps of 2.5 below its start height.
 */
using System;
using System.Linq;
using Assets.Scripts.Constants;
using Assets.Scripts.GameScripts.GameLogic.LevelLogic;
using Assets.Scripts.Managers;
using Assets.Scripts.ScripableObjects.LevelObjectTextSpawnModifiers;
using Example;
using Xunit;

namespace Tests
{
    public class LevelTextTests
    {
        [Fact]
        public void TextIsParsedIntoEachModifierKind()
        {
            // The top level chains one of each kind. The groups in brackets become separate list
            // entries that the owning modifier reaches by index, not by being chained.
            var list = LevelObjectTextSpawnModifierList.Parse(
                "B(P 0.25) E(0.125) I(B(P 0.25)) C(0.3)(B(P 0.25))(0.7)(E(0.25)) F(B(P 0.25) E(0.25))(E(0.5)) +(B(P 0.25))(E(0.25)) -(B(P 0.25))(B(P 0.25)) B(P 0.25)");
            // Next follows a modifier's NextModifierIndex, and At follows an index held in a
            // content field. Assert.IsType throws on the wrong type, so each step checks both the
            // order and the kind.
            T Next<T>(LevelObjectTextSpawnModifier m) => Assert.IsType<T>(list.Modifiers[m.NextModifierIndex]);
            T At<T>(int index) => Assert.IsType<T>(list.Modifiers[index]);

            var platform = Assert.IsType<BaseFactory>(list.Root);
            Assert.Equal(('P', 0.25f, false), (platform.ObjectType, platform.ObjectSize, platform.IgnoreSpawnSpace));
            var empty = Next<EmptyWidthSpace>(platform);
            Assert.Equal(0.125f, empty.AmountPercentage);
            var ignore = Next<IgnoreSpawnSpace>(empty);
            Assert.True(At<BaseFactory>(ignore.ContentIndex).IgnoreSpawnSpace);
            var choose = Next<ChooseOneByChance>(ignore);
            // C reads alternating groups, a chance and then its content, so 0.3 pairs with B and
            // 0.7 with E.
            Assert.Equal(new[] { 0.3f, 0.7f }, choose.Chances);
            At<BaseFactory>(choose.RandomChooseModifiersIndices[0]);
            At<EmptyWidthSpace>(choose.RandomChooseModifiersIndices[1]);
            var flip = Next<Flippable>(choose);
            // Modifiers inside one group stay chained, so the first content's factory still has a
            // Next, the E.
            Next<EmptyWidthSpace>(At<BaseFactory>(flip.ContentIndices[0]));
            Assert.Equal(0.5f, At<EmptyWidthSpace>(flip.ContentIndices[1]).AmountPercentage);
            var enable = Next<EnableOne>(flip);
            Assert.Equal(2, enable.ContentIndices.Count);
            var disable = Next<DisableOne>(enable);
            Assert.Equal(new[] { typeof(BaseFactory), typeof(BaseFactory) }, disable.ContentIndices.Select(i => list.Modifiers[i].GetType()));
            Assert.False(Next<BaseFactory>(disable).IgnoreSpawnSpace);
            Assert.Single(list.Modifiers, m => m is BaseFactory b && b.IgnoreSpawnSpace);

            var levels = new[] { GameConstants.Level.DefaultLevel, GameConstants.Level.LEDLevel, GameConstants.Level.FarmLevel };
            // Append adds each root, which is kept apart from Modifiers, so every kind is counted.
            var kinds = levels.SelectMany(l => LevelTexts.InitialThreads(l).Concat(LevelTexts.Threads(l)))
                .SelectMany(t => t.LevelObjectSpawnInfos)
                .SelectMany(i => i.LevelObjectTextSpawnModifierList.Modifiers.Append(i.LevelObjectTextSpawnModifierList.Root))
                .Select(m => m.GetType()).Distinct();
            Assert.Equal(7, kinds.Count());
        }

        [Fact]
        public void SpawnedRowsMoveDownByTheirHeight()
        {
            Start.Game(Start.NewDataFolder(), 600);

            var thread = GameplayLevelManager.Instance.InitialLevelObjectSpawningThreads[0];
            Assert.True(thread.OutOfSpawnCount());
            // Once the spawn count runs out, the height has dropped 2.5 per spawn, compared to
            // three decimal places. For example, a start of 10 with SpawnTime 4 gives 0.
            Assert.Equal(thread.InitialLevelObjectSpawnPosY - thread.SpawnTime * 2.5f, thread.CurrentSpawnedPosY, 3);
            var rows = UnityEngine.Object.FindObjectsOfType<Platform>().Select(p => p.transform.position.y).Distinct().ToList();
            Assert.True(rows.Count > 2);
            // The drop of each distinct row, in units of 2.5, must be a whole number. For example,
            // y = start − 7.5 gives 3.
            Assert.All(rows.Select(y => (thread.InitialLevelObjectSpawnPosY - y) / 2.5), row => Assert.Equal(Math.Round(row), row, 3));
        }
    }
}
