/*
 * Drives Guide's message box through a redirected Console.In. Show swaps standard input for a
 * StringReader holding the typed answer and starts the box with a callback that completes a
 * TaskCompletionSource. It then waits up to ten seconds for that callback and restores the real
 * input in finally. Each fact checks the button index that comes back.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Xna.Framework.GamerServices;
using Xunit;

namespace RallaVia.Tests.Android
{
    /// <summary>Guide's message box, answered on standard input as a player answers it.</summary>
    [Collection("Console")]
    public class GuideTests
    {
        [Fact]
        public void MessageBox_AnsweredOnStandardInput_CallsBackWithThatButton()
        {
            // Typing 2 picks the second button, Cancel, whose index is 1.
            Assert.Equal(1, Show("2\n", 0));
        }

        [Fact]
        public void MessageBox_AtEndOfInput_TakesTheFocusButton()
        {
            // With no input at all the box falls back to the focus button, here index 1.
            Assert.Equal(1, Show("", 1));
        }

        private static int? Show(string input, int focusButton)
        {
            TextReader standardInput = Console.In;
            Console.SetIn(new StringReader(input));
            try
            {
                TaskCompletionSource<int?> answered = new TaskCompletionSource<int?>();
                Guide.BeginShowMessageBox("Alert", "Remove this friend?", new[] { "OK", "Cancel" }, focusButton, MessageBoxIcon.Alert,
                    result => answered.SetResult(Guide.EndShowMessageBox(result)), null);
                Assert.True(answered.Task.Wait(TimeSpan.FromSeconds(10)));
                // By the time its callback has run, the box must already be closed.
                Assert.False(Guide.IsVisible);
                return answered.Task.Result;
            }
            finally
            {
                // Console.In is process-wide, so it is restored even when an assertion above
                // throws.
                Console.SetIn(standardInput);
            }
        }
    }
}
