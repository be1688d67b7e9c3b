using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Menu button that also turns left/right navigation into stepping the linked option backwards or
/// forwards, on top of normal selection movement.
/// </summary>
public class ButtonSliderC : Button
{
    internal OptBtBase optbuttRef;

    public override void OnMove(AxisEventData eventData)
    {
        base.OnMove(eventData);
        
        // Obtener la dirección del movimiento
        Vector2 moveDir = eventData.moveVector;
        
        // Comparar la dirección del movimiento con la dirección de la derecha (Vector2.right)
        float dotDir = Vector2.Dot(Vector2.right, moveDir);

        float dotDirC = Vector2.Dot(-Vector2.right, moveDir);

        Debug.Log("Button pressed onMove(). Dir: " + eventData.moveVector.ToString() + " dotLeft" + dotDirC.ToString() + " dotRight: " + dotDir.ToString() + " mag: " + eventData.moveVector.magnitude.ToString() + " button ref: " + optbuttRef);

        if (optbuttRef)
        {
            // Si el movimiento es hacia la derecha, llamamos a ClickNext; si es hacia la izquierda, a ClickPrev
            if (dotDir >= 1.0f)
            {
                optbuttRef.ClickNext();
            }
            else if (dotDirC >= 1.0f)
            {
                optbuttRef.ClickPrev();
            }
        }
    }
}
