// Stand-in for IUpdateInstaller of the Windows Update Agent's COM type library (WUApiLib), which no
// package registry serves and which can't be imported here. It holds only the member the code reads.
namespace WUApiLib
{
   public interface IUpdateInstaller
   {
      bool IsBusy { get; }
   }
}
