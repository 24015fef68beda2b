// Project-wide usings of the stand-in (no Android counterpart).
global using System;
global using System.Collections.Generic;
global using System.Linq;
global using Android.Content;
global using Android.OS;
global using Android.Runtime;
global using Android.Util;
global using Android.Views;
global using Android.Widget;
global using JObject = Java.Lang.Object;
global using Dev = Android.Host.Device;
