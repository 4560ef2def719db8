using UnityEngine;

/// <summary>
/// Drifts sideways at a random speed and jumps back to the side it drifts from when out of screen.
/// </summary>
public class Nuvem : MonoBehaviour
{
    private Vector3 minPos; //Variavel Privado - apenas essa Classe pode acessar.
    private Vector3 vel;
    public float minVel = -1; //A velocidade mínima que a nuvem tera
    public float maxVel = 1; //A velocidade máxima que a nuvem tera

    void Destroy()
    {
        if (GetComponent<CheckBounds> () != null)
            GetComponent<CheckBounds>().OnOutOfScreen += Reposition;
    }

    // Use this for initialization
    void Start()
    {
        GetComponent<CheckBounds>().OnOutOfScreen += Reposition;

        // 20% of the screen width left of the view, so the cloud re-enters from off screen.
        minPos = Camera.main.ViewportToWorldPoint(new Vector3(-0.2f, 0)); //Uma posição à esquerda da tela
        // The speed is fixed per cloud at start; a negative value drifts left.
        vel = new Vector3(Random.Range(minVel, maxVel), 0, 0); //Nova velocidade randômica
    } //Termina o Método Start

    // Update is called once per frame
    void Update()
    {
        this.transform.Translate(vel * Time.deltaTime); //Soma a posição atual com a velocidade em tempo real
    } //Termina o Método Update

    void Reposition(CheckBounds.Side side) //Reposiciona a nuvem para repetir no cenário
    {
        // Only x is reset, so each cloud keeps its height and depth.
        Vector3 pos = new Vector3(vel.x < 0 ? Camera.main.ViewportToWorldPoint(new Vector3(1.2f, 0)).x : minPos.x,
            this.transform.position.y, this.transform.position.z); //Captura o posição atual e repassa

        this.transform.position = pos; //Atualiza a nova posição
    } //Termina o Método Reposition
}
