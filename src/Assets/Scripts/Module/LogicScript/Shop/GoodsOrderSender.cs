using System.Collections;

// 실물 상품 주문 : 주문서를 상품 주문 서버로 보낸다.
public static class GoodsOrderSender {
    public static void GoodsOrder(string sku, string orderId, string payLoad, string name, string address, string phone) {
        GoodsOrderServer.Send(sku, orderId, payLoad, name, address, phone);
        // A static class cannot run coroutines, so this one runs on ChagoMainLogic.self, which
        // must be active.
        ChagoMainLogic.self.StartCoroutine(TaskOrderAnswer());
    }

    // 주문 응답 : 다음 프레임에 대기 화면을 끈다.
    static IEnumerator TaskOrderAnswer() {
        yield return null;
        ChagoMainLogic.self.SetActiveWaitObject(false);
    }
}
