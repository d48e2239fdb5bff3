using System;
using System.Windows;
using System.Windows.Input;

namespace EvteTo.Agent.Views
{
   /// <summary>
   /// Interaction logic for UsageWindow.xaml
   /// </summary>
   public partial class UsageWindow : Window
   {
      public UsageWindow()
      {
         InitializeComponent();
         // Make the backend available as the (implicit) data context
         this.DataContext = AgentBA.InstallViewModel;

         // Cancel the install upon closing the window
         this.Closed += UsageWindow_Closed;
      }

      /// <summary>
      /// Cancel the install if the UI is closed
      /// </summary>
      private void UsageWindow_Closed(object sender, EventArgs e)
      {
         // Every close runs the cancel command, including the Exit and X buttons, so only close
         // this window once the install is meant to stop.
         AgentBA.InstallViewModel.CancelCommand.Execute(this);
      }

      /// <summary>
      /// Allow dragging the UI
      /// </summary>
      private void DragRectangle_MouseDown(object sender, MouseButtonEventArgs e)
      {
         ViewUtilities.SafeDragMove(this);
      }

      private void MinimizeButton_Click(object sender, RoutedEventArgs e)
      {
         // Minimizing does not raise Closed, so the install keeps running.
         this.WindowState = WindowState.Minimized;
      }

      private void CloseButton_Click(object sender, RoutedEventArgs e)
      {
         this.Close();
      }
   }
}
