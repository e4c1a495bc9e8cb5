/*
 * Runs a splash screen over a stage list whose first entry is null and checks that it closes by
 * itself with both pause stages done.
 */
using System.Windows.Forms;
using SWL2;
using SWL2.SceneStages;
using Xunit;

namespace VK_UTSW_Ver8.Tests
{
    public class StartupTests
    {
        /// <summary>
        /// The splash runs every non-null stage in order, marks each done, and closes by itself.
        /// </summary>
        [Fact]
        public void Splash_RunsStagesInOrder_AndClosesItself()
        {
            var first = new SceneStage_Pause(0, null, null);
            var last = new SceneStage_Pause(0, null, null);
            // With the null at index 0, the last stage sits at index 2, which is the value
            // LastStageIndex must report after the run.
            var stages = new ASceneStage[] { null, first, last };
            using (var splash = new SolveNoSplashScreen(stages.Length, "test", stages, 0))
            {
                Application.Run(splash);
                Assert.Equal(2, splash.LastStageIndex);
            }
            Assert.Equal(SceneStatus.Done, first.MyStatus);
            Assert.Equal(SceneStatus.Done, last.MyStatus);
            Assert.Equal(SceneResult.Good, last.MyResult);
        }
    }
}
