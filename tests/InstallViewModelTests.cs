/*
 * Checks InstallViewModel against a quietly started bundle: change notification, the property-name
 * helper, feature selection from VDM_ADDLOCAL, and the cancel command ending a dispatcher loop.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Windows.Threading;
using EvteTo.Agent.ViewModels;
using Xunit;

namespace EvteTo.Agent.Tests
{
   public class InstallViewModelTests : BundleTest
   {
      private int field = 0;

      [Fact]
      public void SetPropertyRaisesPropertyChangedOnceForANewValue()
      {
         Start("/quiet");
         var names = new List<string>();
         AgentBA.InstallViewModel.PropertyChanged += (sender, e) => names.Add(e.PropertyName);

         AgentBA.InstallViewModel.RDSHHost = !AgentBA.InstallViewModel.RDSHHost;
         // Assigning the current value again must not notify, so only the first assignment's name
         // is recorded.
         AgentBA.InstallViewModel.RDSHHost = AgentBA.InstallViewModel.RDSHHost;

         Assert.Equal(new[] { "RDSHHost" }, names);
      }

      [Fact]
      public void ExtractPropertyNameRefusesAFieldAndAStaticProperty()
      {
         // ExtractPropertyName accepts only an instance property. A field and a static property
         // must both throw ArgumentException.
         Expression<Func<int>> toField = () => field;
         Expression<Func<DateTime>> toStatic = () => DateTime.Now;
         Assert.Throws<ArgumentException>(() => toField.ExtractPropertyName());
         Assert.Throws<ArgumentException>(() => toStatic.ExtractPropertyName());
      }

      [Fact]
      public void AddLocalSelectsTheListedFeaturesOrAll()
      {
         // After each Start the test reads AgentBA.InstallViewModel again and expects it to
         // reflect that run's VDM_ADDLOCAL.
         Start("/quiet", "VDM_ADDLOCAL=Core,NGVC");
         Assert.True(AgentBA.InstallViewModel.UHAFeatures[InstallViewModel.UHAFeatureEnum.NGVC].Selected);
         Start("/quiet", "VDM_ADDLOCAL=ALL");
         Assert.True(AgentBA.InstallViewModel.UHAFeatures[InstallViewModel.UHAFeatureEnum.NGVC].Selected);
         Start("/quiet", "VDM_ADDLOCAL=Core");
         Assert.False(AgentBA.InstallViewModel.UHAFeatures[InstallViewModel.UHAFeatureEnum.NGVC].Selected);
      }

      [Fact]
      public void CancelCommandEndsTheDispatchersLoop()
      {
         Start("/quiet");
         // The dispatcher is created on a new thread and the command is queued before
         // Dispatcher.Run. The loop therefore ends only if Execute shuts the dispatcher down, and
         // the ten-second Join fails the test otherwise.
         var loop = new Thread(() => {
            AgentBA.Dispatcher = Dispatcher.CurrentDispatcher;
            AgentBA.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (Action)(() => AgentBA.InstallViewModel.CancelCommand.Execute(null)));
            Dispatcher.Run();
         });
         loop.Start();
         Assert.True(loop.Join(10000));
      }
   }
}
