/*
 * Checks the program's static style rules: the style number wraps around between 1 and 5, and each
 * style sets both the next rotation mode and whether rotating is enabled. Test parallelism is
 * turned off for the whole assembly because these tests and the others change the same static
 * state.
 */
using System.Drawing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CustomFolder3.Tests
{
    public class EstilosTests
    {
        [Fact]
        public void LosEstilosDanLaVueltaEntreUnoYCinco()
        {
            // Stepping forward from 5 wraps to 1, and stepping back from 1 wraps to 5.
            Assert.Equal(1, Programa.EstiloSiguiente(5));
            Assert.Equal(3, Programa.EstiloSiguiente(2));
            Assert.Equal(5, Programa.EstiloAnterior(1));
            Assert.Equal(2, Programa.EstiloAnterior(3));
        }

        [Theory]
        [InlineData(1, RotateFlipType.RotateNoneFlipNone, RotateFlipType.Rotate90FlipNone, true)]
        [InlineData(1, RotateFlipType.Rotate90FlipNone, RotateFlipType.Rotate180FlipNone, true)]
        [InlineData(1, RotateFlipType.Rotate180FlipNone, RotateFlipType.RotateNoneFlipNone, true)]
        [InlineData(2, RotateFlipType.RotateNoneFlipNone, RotateFlipType.Rotate90FlipNone, true)]
        [InlineData(3, RotateFlipType.Rotate90FlipNone, RotateFlipType.RotateNoneFlipNone, true)]
        [InlineData(4, RotateFlipType.Rotate90FlipNone, RotateFlipType.RotateNoneFlipNone, false)]
        [InlineData(5, RotateFlipType.RotateNoneFlipNone, RotateFlipType.RotateNoneFlipNone, false)]
        public void LaRotacionSigueLasReglasDelEstilo(int estilo, RotateFlipType actual, RotateFlipType siguiente, bool rotar)
        {
            // The style is static and is not restored, so each row sets it before asking for the
            // next mode.
            IconoPredefinido.Estilo = estilo;
            Assert.Equal(siguiente, IconoPredefinido.ObtenerModoRotadoSiguiente(actual));
            Assert.Equal(rotar, IconoPredefinido.RotarEnabled);
        }
    }
}
