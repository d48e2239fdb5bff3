using System;
using System.Windows;

namespace EvteTo.Agent.Views
{
   class ViewUtilities
   {
      /// <summary>
      /// Move the window according to user's drag, no-op if already dragging.
      /// </summary>
      public static void SafeDragMove(Window window)
      {
         // DragMove throws unless the left mouse button is down, and this swallows that case along
         // with any other exception.
         try
         {
            window.DragMove();
         }
         catch (Exception)
         {
            // no-op
         }
      }

      /// <summary>
      /// Show the warning message on MessageBox.
      /// </summary>
      public static void ShowWarningMessage(string message)
      {
         // The caption is always the resource Title and the only button is OK.
         MessageBox.Show(message,
            EvteTo.Agent.Properties.Resources.Title,
            MessageBoxButton.OK,
            MessageBoxImage.Warning);
      }
   }
}
