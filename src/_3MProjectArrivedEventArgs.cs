/*
 * Carries the path of an accepted file to subscribers of the arrival event.
 */
using System;

namespace SylaNex.ThreeM {
  public class _3MProjectArrivedEventArgs : EventArgs {
    public readonly string ProjectFileName;
    public _3MProjectArrivedEventArgs(string projectFileName) {
      this.ProjectFileName = projectFileName;
    }
  }

}
