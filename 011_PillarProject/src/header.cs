using System;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using Grand;
using PillarOper;
using PillarProject;
using Math = System.Math;
