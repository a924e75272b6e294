// The namespaces every job test reads.
global using System.Linq;
global using JALRERA.Hostesses;
global using JALRERA.Manager;
global using UnityEngine;
global using UnityEngine.UI;
global using Xunit;
