/*
 * Draws a two-point line on the horizontal plane and scrolls its texture every frame by random
 * amounts, which makes the line look like it flickers and moves.
 */
using UnityEngine;
using System;

public class AssemLine : MonoBehaviour {

    public LineRenderer _line; //인스펙터에서 linerenderer붙혀놓은 객체연결            
    private Vector3 _start, _end; //시작점, 끝점
    private float _offset = 1.0f; //라인오프셋

    void Start() 
    {
        _line.SetVertexCount(2); //라인의 포인트개수
        UnityEngine.Random.seed = DateTime.Now.Millisecond; //랜덤함수        
    }


    //시작,끝점 설정함수
    public void setPoints(Vector3 a , Vector3 b)
    {        
        // Both points are flattened to y = 1, so only their x and z are kept.
        _start = new Vector3(a.x , 1 , a.z);
        _end = new Vector3(b.x , 1 , b.z);
        _line.SetPosition(0, _start);
        _line.SetPosition(1, _end);          
    }

    void Update()
    {
        //라인 오프셋위해 랜덤값으로 Offset계산
        float offset = UnityEngine.Random.Range(0.0f, 2.5f);
        // _offset drifts down by up to 2.5 units per second. Once it is below -10 it wraps back to
        // 1.
        _offset -= offset * Time.deltaTime;
        if (_offset < -10.0f)
        {
            _offset = 1.0f;
        }

        //오프셋 적용
        GetComponent<Renderer>().material.mainTextureScale = new Vector2(offset, 1.0f);
        GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(_offset, 1.0f));
    }
}
